/*
 * Builds a menu of entries from a template. Show destroys the previous entries, creates one entry
 * per Option under the canvas and opens itself through the MenuManager. OnOpened shows the canvas;
 * OnClosed hides it and destroys the entries. Start registers the static Instance and OnDestroy
 * clears it.
 */
using System;

using System.Collections.Generic;

using UnityEngine;



public class ChoiceMenu : AbstractMenu

{

    public static ChoiceMenu Instance;



    [SerializeField] private MenuManager menuManager;



    [SerializeField] private ChoiceMenuEntry menuEntryTemplate;



    [SerializeField] private Canvas canvas;



    private readonly Queue<GameObject> optionInstances = new();



    private void Start()

    {

        Instance = this;

    }



    private void OnDestroy()

    {

        Instance = null;

    }



    public void Show(params Option[] options)

    {

        while (optionInstances.Count > 0)

        {

            Destroy(optionInstances.Dequeue());

        }



        foreach (var option in options)

        {

            var entry = Instantiate(menuEntryTemplate, canvas.transform);

            // foreach gives each iteration its own option variable, so each button's lambda passes
            // its own Option.
            entry.button.onClick.AddListener(() => this.PickOption(option));

            entry.Icon.sprite = option.sprite;

            entry.Icon.gameObject.SetActive(option.sprite != null);

            entry.title.setText(option.title);

            // An empty title or description hides its text object. A null string throws on Length,
            // so unused fields need at least an empty string.
            entry.title.gameObject.SetActive((option.title.Length > 0));

            entry.description.setText(option.description);

            entry.description.gameObject.SetActive((option.description.Length > 0));

            optionInstances.Enqueue(entry.gameObject);

        }



        menuManager.OpenMenu(this);

    }



    public override void OnOpened()

    {

        base.OnOpened();

        canvas.enabled = true;

    }



    public override void OnClosed()

    {

        base.OnClosed();

        canvas.enabled = false;



        while (optionInstances.Count > 0)

        {

            Destroy(optionInstances.Dequeue());

        }

    }



    private void PickOption(Option option)

    {

        // ExitMenuFinished runs before the callback, so anything the callback opens, including a
        // new Show, comes after the exit.
        ExitMenuFinished();

        option.callback?.Invoke();

    }



    public struct Option

    {

        public string title;

        public Sprite sprite;

        public string description;

        public Action callback;

    }

}
