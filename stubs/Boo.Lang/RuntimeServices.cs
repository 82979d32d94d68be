// Stand-in for the Boo runtime (Boo.Lang.Runtime.RuntimeServices): the one call the converted
// scripts make, Boo's truth test of an object.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static bool ToBool(object o) => o is bool b ? b : o != null;
    }
}
