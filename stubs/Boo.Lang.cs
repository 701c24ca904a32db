// Stand-in for Boo.Lang, the runtime namespace that the scripts of 002_part import and do not use.
// A namespace is only seen through its types, so it holds one empty type.
namespace Boo.Lang
{
    internal static class Builtins { }
}
