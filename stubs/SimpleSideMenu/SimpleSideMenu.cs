// Stand-in for the Simple Side-Menu asset: the game only imports its namespace.
namespace DanielLochner.Assets.SimpleSideMenu
{
}
