/*
 * Keeps an integer count that UnityEvents or other scripts change through Increment, Decrement,
 * Add, Subtract and Reset, and reports each change through the matching UnityEvent. Add and
 * Subtract first fire their own event with the new value, then fire OnMaxValue if the count now
 * equals maxValue exactly.
 */
using Tordelia.Engine;
using UnityEngine;
using UnityEngine.Events;

namespace Tordelia.Framework.Math
{
    public class Tordelia_Counter : Tordelia_MonoBehaviour
    {
        [System.Serializable]
        public class Properties
        {
            public int currentValue;

            public int maxValue = 1;
        }

        [System.Serializable]
        public class Events
        {
            public UnityEvent<int> OnAdd;
            public UnityEvent<int> OnSubtract;
            public UnityEvent OnReset;
            public UnityEvent<int> OnMaxValue;
        }

        //  Inspector 
        public Properties properties = new Properties();
        public Events events = new Events();

        /*
        Methods
        */
        #region

        public void Increment() { Add(1); }
        public void Decrement() { Subtract(1); }
        public void Add(int amount) 
        { 
            properties.currentValue += amount; 
            events.OnAdd.Invoke(properties.currentValue);
            CheckMaxValueReached();
        }
        public void Subtract(int amount) 
        { 
            properties.currentValue -= amount;
            events.OnSubtract.Invoke(properties.currentValue);
            CheckMaxValueReached();
        }
        // Check to see if the current value is equal to max so that we can invoke
        // side effects if our max has been reached. 
        void CheckMaxValueReached()
        {
            // Equality, not greater-or-equal: with maxValue 1 and currentValue 0, Add(2) gives 2
            // and OnMaxValue does not fire, while Subtract can also land on the max from above.
            if (properties.currentValue == properties.maxValue)
            {
                events.OnMaxValue.Invoke(properties.maxValue);
            }
        }
        /// <summary>
        /// Sets zero and fires OnReset without the max check, so even with maxValue 0 no OnMaxValue
        /// comes from here.
        /// </summary>
        public void Reset() 
        { 
            properties.currentValue = 0; 
            events.OnReset.Invoke();
        }

        #endregion
    }
}
