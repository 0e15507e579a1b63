/*
 * Field accessors with empty bodies. GetFieldAmount and GetExpForLevelUp return 0, and
 * IncrementField and SetField store nothing.
 */
namespace WELRIVEX
{
    public class ExperienceManager
    {

        public ExperienceManager()
        {
        }

        public void IncrementField(string field, int amount)
        {
        }

        public void SetField(string field, int amount, bool force_local = false)
        {
        }

        public int GetFieldAmount(string field)
        {
            return 0;
        }

        public int GetExpForLevelUp()
        {
            return 0;
        }
    }
}
