/*
 * Labels the child toggles with the level names of the walkthrough's guides, matching them by
 * position. ShowSelectedGuide opens the walkthrough at the guide of the first toggle that is on.
 */
using Main;
using System.Linq;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GuidesList : MonoBehaviour
{
    private List<Guide> guides;

    [SerializeField]
    private Walkthrough walkthrough;

    private List<Toggle> toggles;

    [SerializeField]
    private Window window;

    private void Start()
    {
        toggles = transform.GetComponentsInChildren<Toggle>().ToList();
        guides = walkthrough.Guides;
        foreach (var item in toggles)
        {
            var text = item.GetComponentInChildren<TextMeshProUGUI>();
            // The index is the toggle's position in child order, which selects the guide with the
            // same index.
            var i = toggles.IndexOf(item);
            if (guides.Count > i)
            {
                text.SetText(guides[i].LevelName);
            }
            else
            {
                Debug.LogError($"Guide #{i} is null");
                // Once the guides run out, labelling stops and the remaining toggles keep their
                // text.
                return;
            }
        }
    }

    public void ShowSelectedGuide()
    {      
        foreach (var item in toggles)
        {
            if (item.isOn)
            {
                var i = toggles.IndexOf(item);
                // A selected toggle with no matching guide is skipped, and the search goes on to
                // later toggles.
                if (guides.Count > i)
                {
                    walkthrough.ShowFromLevel(guides[i]);
                    return;
                }
            }
        }
    }
}
