// Stand-in for the store plugin's namespace `Stores`: the game only imports it.
namespace Stores
{
}
