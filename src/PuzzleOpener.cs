/*
 * Switches between the map and one puzzle: opening hides every map object and shows the chosen
 * puzzle and its canvas, and closing reverses this.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuzzleOpener : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> mapObjects;

    [SerializeField]
    private List<GameObject> puzzleObjects;

    [SerializeField]
    private GameObject puzzleCanvas;

    private int puzzleIndex;

    public void OpenPuzzle(int num)
    {
        foreach(var mapObj in mapObjects)
        {
            mapObj.SetActive(false);
        }

        // Kept so that ClosePuzzle hides the same puzzle; closing before any open uses index 0.
        puzzleIndex = num;
        puzzleObjects[puzzleIndex].SetActive(true);

        puzzleCanvas.SetActive(true);
    }

    public void ClosePuzzle()
    {
        foreach (var mapObj in mapObjects)
        {
            mapObj.SetActive(true);
        }

        puzzleObjects[puzzleIndex].SetActive(false);

        puzzleCanvas.SetActive(false);
    }
}
