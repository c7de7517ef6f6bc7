using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;

// Description: Add any 'show' conditions to gameObjects 
//  - Add IShowConditions to showConditions list
//  - When allTrueToShow == true, all IShowConditions must validate before showing
//  - When allTrueToShow == false, any ONE (NOT all) IShowConditions must validate before showing
//  - Conditions must register to a RefreshShowStatus to set the status of this gameObject
public class ShowConditional : SerializedMonoBehaviour
{
    public GameObject target;

    public List<IShowCondition> showConditions;
    public bool allTrueToShow = false;

    

    void Start()
    {
        foreach (var condition in showConditions)
            condition.SetUp(RefreshShowStatus);
    }

    /// <summary>
    /// The parameters match the observer signature and are ignored. Visibility is worked out again
    /// from every condition.
    /// </summary>
    public void RefreshShowStatus(IStatefulOld source, StateNames fromState, StateNames toState)
    {
        target.SetActive(HasToShow());
    }

    /// <summary>
    /// With an empty list this returns true in all-mode and false in any-mode.
    /// </summary>
    private bool HasToShow()
    {
        if (allTrueToShow)
        {
            foreach (var condition in showConditions)
                if (!condition.IsTrue())
                    return false;
            return true;
        }
        else 
        {
            foreach (var condition in showConditions)
                if (condition.IsTrue())
                    return true;
            return false;
        }
    }


    // Available Show Conditions:
    public interface IShowCondition
    {
        void SetUp(UnityEngine.Events.UnityAction<IStatefulOld, StateNames, StateNames> onStatusChanged);
        bool IsTrue();
    }

    public class StatefulObjectCondition : IShowCondition
    {
        public StatefulObjectOld statefulObject;
        public StateNames state;
        public bool stateIsTrue=true;
        public void SetUp(UnityEngine.Events.UnityAction<IStatefulOld, StateNames, StateNames> onStatusChanged)
        {
            statefulObject.RegisterObserver(onStatusChanged);
        }

        public bool IsTrue()
        {
            if(stateIsTrue)
                return statefulObject.CurrentState == state;
            else
                return statefulObject.CurrentState != state;
        }
    }

    /// <summary>
    /// One flag bit per direction: TopLeft is direction 0, BottomLeft direction 3.
    /// </summary>
    [System.Flags]

    public enum Sides { TopLeft = 1<<0, TopRight = 1<<1, BottomRight = 1<<2, BottomLeft = 1<<3 }
    public class OrientationCondition : IShowCondition
    {
        public Sides showOnOrientation;

        /// <summary>
        /// Counts as visible if either the current direction or the next one (mod 4) is flagged,
        /// since a view shows two sides.
        /// </summary>
        public bool IsTrue()
        {
            int curDirection = RoomNavigator.Instance.CurDirection;
            return isVisible(curDirection % 4) || isVisible((curDirection + 1) % 4);
        }

        private bool isVisible(int curDir)
        {
            Sides side = (Sides)(1 << curDir);
            return (showOnOrientation & side) == side;
        }

        /// <summary>
        /// Orientation changes are not stateful events, so this condition registers nothing and is
        /// checked only when another condition refreshes.
        /// </summary>
        public void SetUp(UnityEngine.Events.UnityAction<IStatefulOld, StateNames, StateNames> onStatusChanged)
        {
        }
    }
}
