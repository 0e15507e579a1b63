/*
 * A yes-or-no test that Tutorial.EvaluateConditions checks, as Tip.ConditionsMet does.
 */
namespace Alvotia.Tutorials
{
    public interface ITutorialCondition
    {
        bool Evaluate();
    }
}
