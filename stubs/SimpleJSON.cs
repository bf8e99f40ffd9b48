// Stand-in: the namespace SimpleJSON that LANG.cs and SHOW.cs name in a using line; nothing of it is called.
namespace SimpleJSON
{
}
