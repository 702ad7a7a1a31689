/*
 * Places the active children evenly on a circle of radius distanceFromCenter each time the context
 * menu raises OnMenuShow. It subscribes only while this component is enabled.
 */
using System.Collections.Generic;
using Level.ContextMenu;
using UnityEngine;
using UnityEngine.UI;

public class CircleLayoutGroup : MonoBehaviour
{
    [SerializeField] float distanceFromCenter = 120;
    List<Transform> buttons;
    int childrensCount;

    void Init()
	{
        buttons = new List<Transform>();
        childrensCount = transform.childCount;

        for (int i = 0; i < childrensCount; i++)
        {
            buttons.Add(transform.GetChild(i));
        }
    }

    void OnEnable()
	{
        Level.ContextMenu.ContextMenu.OnMenuShow += ShowMenu;
    }

    void OnDisable()
    {
        Level.ContextMenu.ContextMenu.OnMenuShow -= ShowMenu;
    }

    void ShowMenu(int childrensCount)
	{
        // The child list is rebuilt on every show, so children added or removed since the last
        // show are picked up.
        Init();

        var indx = 0;

		// Inactive children are skipped and take no slot. The angle step comes from the count
		// passed by the event, not from the field filled in Init.
		foreach (var button in buttons)
		{
            if (button.gameObject.activeSelf)
			{
                // The step is 360 degrees over the count, so 4 items are 90 degrees apart. The +90
                // puts index 0 at the top.
                var direction = Quaternion.AngleAxis(360 - indx * (360f / childrensCount) + 90, Vector3.forward) * Vector3.right;
                direction.z = 0;
                button.localPosition = direction * distanceFromCenter;
                indx++;
            }
		}
	}
}
