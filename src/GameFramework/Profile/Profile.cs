namespace GameFramework.Profile
{
    /// <summary>
    /// This profile is now oblivious as to whether this is the main user or not
    /// </summary>
    public class Profile : BaseProfile
    {
        /// <summary>
        /// Adds nothing to BaseProfile and passes every argument through.
        /// </summary>
        public Profile(string name, Device device, bool isGuest, bool isSaveEnabled) : base(name, device, isGuest, isSaveEnabled)
        { }
    }
}
