// Stand-in for Odin Inspector: only its namespace, which UiLevelInfo names in a using and never
// calls. Compiled with the game, since an empty namespace exists only where it is declared.
namespace Sirenix.OdinInspector
{
}
