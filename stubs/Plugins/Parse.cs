// Stand-in for the Parse SDK (the backend plugin): the game only says `using Parse;` and calls
// nothing of it, so an empty namespace lets those lines compile.
namespace Parse
{
}
