// Stand-in for the Facebook SDK: the game's scripts only import these two namespaces. Facebook
// itself is a sign-in service and is not rebuilt.
namespace Facebook.Unity
{
}

namespace Facebook.MiniJSON
{
}
