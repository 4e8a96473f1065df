// Stand-in for the Steamworks.NET namespace (library not available here): the game's files import it but call nothing in it.
namespace Steamworks
{
}
