/*
 * Shows one of several content objects at a time and moves to the next on each click of the
 * attached Button, wrapping at the end and reporting the new index through OnSelectionChanged. The
 * click listener is added in OnEnable and removed in OnDisable, so repeated enable and disable
 * cycles do not stack listeners. SetOptions and SetIndexNoNotify change the contents or the index
 * without raising the event.
 */
using System;


using UnityEngine;

using UnityEngine.UI;



[RequireComponent(typeof(Button))]

public class CycleOptionsButton : MonoBehaviour

{

    [SerializeField] private GameObject[] optionContents = new GameObject[] { };



    private Button Button => m_cachedButton ??= GetComponent<Button>();

    private Button m_cachedButton;



    public event Action<int> OnSelectionChanged;



    private int index = 0;



    private void OnEnable()

    {

        Button.onClick.AddListener(Cycle);



        for (var i = 0; i < optionContents.Length; i++)

        {

            optionContents[i].SetActive(i == index);

        }

    }



    private void OnDisable()

    {

        Button.onClick.RemoveListener(Cycle);

    }



    public void SetOptions(GameObject[] Options)

    {

        optionContents = Options;

        // The current index is kept if it still fits the new array; with three options and index
        // 5, it becomes 2.
        index = Mathf.Clamp(index, 0, Options.Length - 1);



        for (var i = 0; i < optionContents.Length; i++)

        {

            optionContents[i].SetActive(i == index);

        }

    }



    public void SetIndexNoNotify(int selection)

    {

        index = selection;



        for (var i = 0; i < optionContents.Length; i++)

        {

            optionContents[i].SetActive(i == index);

        }

    }



    private void Cycle()

    {

        optionContents[index].SetActive(false);

        // Wraps around: with three options, index 2 becomes 0.
        index = ++index % optionContents.Length;

        optionContents[index].SetActive(true);



        OnSelectionChanged.Invoke(index);

    }

}
