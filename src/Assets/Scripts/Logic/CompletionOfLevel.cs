/*
 * Outcome of a level, successful or failed, in Assets.Scripts.Logic.
 */
namespace Assets.Scripts.Logic
{
    public enum CompletionOfLevel
    {
        Successful,
        Fail
    }
}
