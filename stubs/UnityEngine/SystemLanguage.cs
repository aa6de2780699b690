// Stand-in for UnityEngine.SystemLanguage (engine): the languages the code names (engine values).
namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10,
        French = 14,
        German = 15,
        Spanish = 34
    }
}
