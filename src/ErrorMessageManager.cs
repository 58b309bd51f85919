/*
 * From Start until it is destroyed, it listens for the global show-error command. For each message
 * it places an entry prefab under the panel with the translated text and a lifetime of four
 * seconds.
 */
using UnityEngine;



public class ErrorMessageManager : MonoBehaviour

{

    [SerializeField] private RectTransform panelParent;

    [SerializeField] private GameObject errorMessageEntryPrefab;



    private void Start()

    {

        GlobalEvents.ShowErrorMessageCommand += raise;

    }



    private void OnDestroy()

    {

        GlobalEvents.ShowErrorMessageCommand -= raise;

    }



    private void raise(string value, object context)

    {

        Instantiate(errorMessageEntryPrefab, Vector2.zero, Quaternion.identity, panelParent)

            .GetComponent<ErrorMessageEntryController>().init(Translation.Translate(value), 4);

    }

}
