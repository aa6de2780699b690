/*
 * Lets an object be marked as culled or not through one readable and writable flag.
 */
namespace GameFramework
{
    public interface ICullable
    {
        bool Culled { get; set; }
    }
}
