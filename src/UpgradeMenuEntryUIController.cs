/*
 * Shows one upgrade in the upgrade menu. Assigning Node fills the name and description, greys out
 * entries that cannot be unlocked and leaves them without click forwarding, and rebuilds one cost
 * line per resource showing collected against required amounts. Previous and Next set explicit
 * left and right navigation on the button. An implicit conversion lets the entry be passed
 * wherever a Selectable is expected.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeMenuEntryUIController : MonoBehaviour
{
    [SerializeField] private TranslateTextmeshPro nameText;
    [SerializeField] private TranslateTextmeshPro descriptionText;
    [SerializeField] private TMP_Text costTextTemplate;

    [SerializeField] private Button button;
    private List<TMP_Text> costTexts = new List<TMP_Text>();
    public System.Action<PermUpgrades.Upgrade> OnNodeClicked;
    private PermUpgrades.Upgrade node;

    public Selectable Previous { set { UpdateNavigation(value, -1); } }

    public Selectable Next { set { UpdateNavigation(value, 1); } }


    private void UpdateNavigation(Selectable selectable, int direction)
    {
        // Navigation is a struct, so it is copied, edited and then assigned back.
        var nav = button.navigation;

        nav.mode = Navigation.Mode.Explicit;
        if (direction < 0)
        {
            nav.selectOnLeft = selectable;

        }
        if (direction > 0)
        {
            nav.selectOnRight = selectable;
        }

        button.navigation = nav;
    }

    public PermUpgrades.Upgrade Node
    {
        set
        {
            node = value;
            nameText.setText(node.NameKey);
            descriptionText.setText(node.DescriptionKey);
            button.targetGraphic.color = node.CanUnlock ? Color.white : Color.gray;
            if (!node.CanUnlock)
            {
                var colors = button.colors;
                // Locked entries show the selected colour when pressed, which removes any pressed
                // feedback.
                colors.pressedColor = button.colors.selectedColor;
                button.colors = colors;
            }
            
            if (node.CanUnlock)
            {
                // The lambda reads the node field, so it reports whichever node is assigned at
                // click time.
                button.onClick.AddListener(() =>
                {
                    OnNodeClicked?.Invoke(node);
                });
            }

            while (costTexts.Count > 0)
            {
                Destroy(costTexts[0].gameObject);
                costTexts.RemoveAt(0);
            }

            foreach (var cost in node.UnlockCosts)
            {
                var res = cost.Key;
                var requiredCost = cost.Value;

                // A resource that was never collected leaves currentCost at its type's default;
                // e.g. 3 of 10 collected shows "3 / 10 (res)".
                Galaxy.ActiveGalaxy.CollectedResources.TryGetValue(res, out var currentCost);

                var costText = Instantiate(costTextTemplate, transform);
                costText.text = $"{currentCost} / {requiredCost} ({res})";
                costTexts.Add(costText);
            }
        }
    }

    public static implicit operator Selectable(UpgradeMenuEntryUIController controller)
    {
        // Unity's overloaded != also makes a destroyed entry convert to null.
        return controller != null ? controller.button : null;
    }
}
