/*
 * Records named story events as true flags in UserData under an "Events-" prefix; an event never
 * added reads as false.
 */
namespace GameEvents
{
    /// <summary>
    /// Story flags, saved so they outlive a run.
    /// </summary>
    public class EventManager
    {
        private static EventManager _refrence;

        public static EventManager Instance
        {
            get
            {
                // Created on first use; no scene object is needed.
                if (_refrence == null)
                {
                    _refrence = new EventManager();
                }
                return _refrence;
            }
        }

        public bool IsExistEvent(string name)
        {
            return UserData.GetBool("Events-" + name, false);
        }

        public void AddEvent(string name)
        {
            // Adding an event twice just writes the same true flag again.
            UserData.SetBool("Events-" + name, true);
        }
    }
}
