using TMPro;
using UnityEngine;

/// <summary>
/// One refinement step: the input resource's icon, the output resource's icon, and how much of
/// the input is gathered towards the next unit of output.
/// </summary>
public class ProductionStatusUI : MonoBehaviour
{
    [SerializeField] private ResourceIcon inputIcon;
    [SerializeField] private ResourceIcon outputIcon;
    [SerializeField] private TMP_Text progressText;

    private string current;
    private string required;

    public Resource InputResourceType
    {
        set => inputIcon.Resource = value;
    }

    public Resource OutputResourceType
    {
        set => outputIcon.Resource = value;
    }

    public string Current
    {
        set
        {
            current = value;
            Refresh();
        }
    }

    public string Required
    {
        set
        {
            required = value;
            Refresh();
        }
    }

    private void Refresh()
    {
        progressText.text = current + "/" + required;
    }
}
