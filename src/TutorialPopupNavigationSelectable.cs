/*
 * Selectable that turns horizontal navigation into page turns on a TutorialPopup.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TutorialPopupNavigationSelectable : Selectable
{
	[SerializeField]
	private TutorialPopup popup;

	public override void OnMove(AxisEventData eventData)
	{
		MoveDirection moveDir = eventData.moveDir;
		if (moveDir == MoveDirection.Left || moveDir == MoveDirection.Right)
		{
			// Use marks the event consumed, and left and right moves never reach the default
			// Selectable navigation. Up and down still pass to it through base.OnMove.
			eventData.Use();
			popup.TurnPage(eventData.moveDir switch
			{
				MoveDirection.Left => -1, 
				MoveDirection.Right => 1, 
				_ => 0, 
			});
		}
		else
		{
			base.OnMove(eventData);
		}
	}
}
