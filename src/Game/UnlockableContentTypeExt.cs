/*
 * Extension method that maps an eUnlockableContentType to a new info object: FullVersion and
 * AlumniDLC each get a fresh instance, and any other value returns null.
 */
using GameFramework;
using Game;

namespace Game
{
    public static class UnlockableContentTypeExt
    {
        public static UnlockableContentInfo GetInfo( this eUnlockableContentType contentType )
        {
            switch ( contentType )
            {
                case eUnlockableContentType.FullVersion:
                    return new FullVersionInfo();
                case eUnlockableContentType.AlumniDLC:
                    return new AlumniDLCInfo();
                default:
                    // Callers must handle null for unmapped content types.
                    return null;
            }
        }
    }
}
