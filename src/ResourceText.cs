using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// A resource icon with an amount, and the maximum behind it when there is one.
/// </summary>
public class ResourceText : MonoBehaviour
{
    [SerializeField] private ResourceIcon icon;
    [SerializeField] private TMP_Text text;

    private string current;
    private string max;

    public Resource Resource
    {
        set => icon.Resource = value;
    }

    public string Current
    {
        set
        {
            current = value;
            Refresh();
        }
    }

    /// <summary>
    /// Null shows the amount alone.
    /// </summary>
    public string Max
    {
        set
        {
            max = value;
            Refresh();
        }
    }

    private void Refresh()
    {
        text.text = max == null ? current : current + "/" + max;
    }

    /// <summary>
    /// Replaces the texts shown in the container by one copy of the template per amount.
    /// </summary>
    public static void ShowAll(List<ResourceText> shown, ResourceText template, Transform container, IEnumerable<(Resource resource, int amount)> amounts)
    {
        foreach (var text in shown)
        {
            Destroy(text.gameObject);
        }
        shown.Clear();
        foreach (var (resource, amount) in amounts)
        {
            var text = Instantiate(template, container);
            text.Resource = resource;
            text.Current = amount.ToString();
            shown.Add(text);
        }
    }
}
