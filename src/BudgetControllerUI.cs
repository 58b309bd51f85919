/*
 * Turns left and right navigation into budget steps of -1 and +1 on the linked mission plan
 * dialogue.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BudgetControllerUI : Selectable
{
    [SerializeField] private MissionPlanDialogue MissionPlanDialogue;
    public override void OnMove(AxisEventData eventData)
    {
        MoveDirection direction = eventData.moveDir;
        
        if(direction is MoveDirection.Left or MoveDirection.Right)
        {
            eventData.Use();
            MissionPlanDialogue.ModifyBudget(eventData.moveDir == MoveDirection.Left ? - 1 : eventData.moveDir == MoveDirection.Right ? 1 : 0);
        }
        else
        {
            // Up and down use the default navigation, so the control can still be reached from and
            // left to its neighbours.
            base.OnMove(eventData);
        }
    }
}
