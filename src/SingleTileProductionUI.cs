/*
 * Shows production details for one tile: input, output and stored level entries, refined
 * production rows, and a row of floor icons plus a highlight mesh whose material gets a colour
 * strip texture. Callers push state through write-only properties. Each setter destroys the clones
 * it made last time and builds fresh ones from a template, so nothing is updated in place. The
 * canvas stays enabled only while a text or production row exists; this is recounted on every
 * clear and switched on again when new entries arrive.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SingleTileProductionUI : MonoBehaviour
{
    /// <summary>
    /// These lists hold the clones created by the setters so the next call can destroy them; the
    /// templates themselves are never added.
    /// </summary>
    readonly List<ResourceText> inputTexts = new();
    readonly List<ResourceText> outputTexts = new();
    readonly List<Image> outputFloorImages = new();
    List<ProductionStatusUI> productionStatusInstances = new();
    readonly List<ResourceText> storedResourceLevelTexts = new();
    [SerializeField] MeshRenderer tileHighlight;
    [SerializeField] Canvas canvas;

    [Header("Input")]
    [SerializeField] ResourceText InputTemplate;
    [SerializeField] RectTransform InputContainer;
    /// <summary>
    /// The overload below turns integer counts into strings; a null max stays null rather than
    /// becoming text.
    /// </summary>
    public IReadOnlyDictionary<Resource, (int current, int? max)> Input { set => SetResourceTexts(value, InputTemplate, inputTexts, InputContainer); }

    [Header("Output")]
    [SerializeField] ResourceText OutputTemplate;
    [SerializeField] RectTransform OutputContainer;
    [SerializeField] ResourceIconMapping mapping;
    public IReadOnlyDictionary<Resource, (string current, string max)> Output { set => SetResourceTexts(value, OutputTemplate, outputTexts, OutputContainer); }

    [Header("Output Floor")]
    [SerializeField] Image OutputFloorTemplate;
    [SerializeField] RectTransform OutputFloorContainer;
    Texture2D tileFloorTex;
    [SerializeField] public RectTransform hoverDetailsContainer;

    public IReadOnlyDictionary<Resource, (int current, int? max)> Level { set => SetResourceTexts(value, StoredResourceLevelTemplate, storedResourceLevelTexts, StoredResourceLevelContainer); }
    public IReadOnlyList<Resource> Floor { set => UpdateFloor(value); }
    [SerializeField] RectTransform refinedProductionContainer;
    public IReadOnlyList<(Resource input, Resource output, string current, string required)> RefinedProductions { set => SetRefinedProductions(value); }
    [SerializeField] ProductionStatusUI productionStatusTemplate;

    [SerializeField] ResourceText StoredResourceLevelTemplate;
    [SerializeField] RectTransform StoredResourceLevelContainer;

    /// <summary>
    /// A null tile, or one without a transform, moves the panel to the world origin.
    /// </summary>
    public Tile TargetTile { set => transform.position = value?.transform?.position ?? Vector3.zero; }
    public Tile RootTile { set => tileHighlight.material.SetVector("_Center", value.transform.position); }
    public float Opacity { set => SetOpacity(value); }

    /// <summary>
    /// Only alpha changes, and only on the floor icons and the highlight material; resource texts
    /// and production rows keep their alpha.
    /// </summary>
    void SetOpacity(float opacity)
    {
        foreach (var image in outputFloorImages)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, opacity);
        }
        tileHighlight.material.SetFloat("_Opacity", opacity);
    }

    void UpdateFloor(IReadOnlyList<Resource> outputResources)
    {
        // The highlight shows only for a non-empty list; null and empty both hide it.
        tileHighlight.gameObject.SetActive(outputResources?.Count > 0);
        ClearAndDelete(outputFloorImages);
        // Returning here for null or empty input leaves the previous floor texture assigned to the
        // material; the highlight is hidden instead.
        if (!(outputResources?.Count > 0)) { return; }

        foreach (var resourceType in outputResources)
        {
            var image = Instantiate(OutputFloorTemplate, OutputFloorContainer);
            image.sprite = mapping[resourceType].sprite_Outlined;
            image.color = mapping[resourceType].color;
            outputFloorImages.Add(image);
        }
        
        // The previous strip texture is destroyed before it is replaced, so each call leaves just
        // one texture alive.
        if(tileFloorTex != null) { Destroy(tileFloorTex); }
        // One pixel per resource: with three resources the texture is 3 by 1 and pixel i takes
        // resource i's colour, so point filtering and clamping give hard bands with no blending
        // between or past them.
        tileFloorTex = new Texture2D(outputResources.Count, 1);
        tileFloorTex.filterMode = FilterMode.Point;
        tileFloorTex.wrapMode = TextureWrapMode.Clamp;
        for (int i = 0; i < outputResources.Count; i++)
        {
            var color = mapping[outputResources[i]].color;
            tileFloorTex.SetPixel(i, 0, color);
        }
        tileFloorTex.Apply();

        tileHighlight.material.SetTexture("_MainTex", tileFloorTex);
    }

    void SetResourceTexts(IReadOnlyDictionary<Resource, (int current, int? max)> state, ResourceText template, List<ResourceText> list, RectTransform container)
    {
        SetResourceTexts(state?.ToDictionary(pair => pair.Key, pair => (pair.Value.current.ToString(), pair.Value.max?.ToString())), template, list, container);
    }

    void SetResourceTexts(IReadOnlyDictionary<Resource, (string current, string max)> state, ResourceText template, List<ResourceText> list, RectTransform container)
    {
        ClearAndDelete(list);

        if (state == null) { return; }
        // The or-assignment can only switch the canvas on; switching it off is left to the recount
        // in ClearAndDelete.
        canvas.enabled |= state.Count > 0;
        // Hover details become active for any non-null state, even an empty one.
        hoverDetailsContainer.gameObject.SetActive(true);
        foreach (var pair in state)
        {
            var text = Instantiate(template, container);
            // The new clone starts as the last child; moving it to the second-last index keeps the
            // container's previously last child at the end, after all entries.
            text.transform.SetSiblingIndex(container.childCount - 2);
            list.Add(text);

            text.Resource = pair.Key;
            text.Current = pair.Value.current;
            text.Max = pair.Value.max;
        }
    }

    void SetRefinedProductions(IReadOnlyList<(Resource input, Resource output, string current, string required)> state)
    {
        ClearAndDelete(productionStatusInstances);

        if (state == null) { return; }
        canvas.enabled |= state.Count > 0;
        foreach (var (input, output, current, required) in state)
        {
            var instance = Instantiate(productionStatusTemplate, refinedProductionContainer);
            instance.InputResourceType = input;
            instance.OutputResourceType = output;
            instance.Current = current;
            instance.Required = required;
            productionStatusInstances.Add(instance);
        }
    }
    /// <summary>
    /// Destroying the objects and emptying the list, then recomputing canvas visibility from the
    /// remaining input, output, production and stored level entries.
    /// </summary>
    void ClearAndDelete<T>(List<T> l) where T : MonoBehaviour
    {
        while (l.Count > 0)
        {
            // The whole game object is destroyed, not just the component, and removing from the
            // front ends the loop once the list is empty.
            Destroy(l[0].gameObject);
            l.RemoveAt(0);
        }
        // Floor icons are not counted, so floor icons alone never enable the canvas.
        canvas.enabled = (inputTexts.Count + outputTexts.Count + productionStatusInstances.Count + storedResourceLevelTexts.Count) > 0;
    }
}
