/*
 * Debug keys for puzzles, live only when global cheats are on: F2 toggles a static flag and, when
 * it turns on, shows all listed pieces, and H saves 50 of a persistent resource.
 */
using Profile;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;

public class PuzzleCheat : MonoBehaviour
{
    /// <summary>
    /// PuzzlePiece reads this in its Start, so it affects only pieces that start after it is set.
    /// </summary>
    public static bool Enabled;

    [SerializeField]
    private GameObject[] puzzlePieces;

    private void Start()
    {
        base.enabled = Belmera.Common.Cheats.Enabled;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.F2))
        {
            Enabled = !Enabled;
            Debug.LogError("Puzzle cheat enabled =" + Enabled);
            if (Enabled)
            {
                foreach (var piece in puzzlePieces)
                {
                    piece.SetActive(true);
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.H))
        {
            SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().SavePersistentResourceCount("HiddenObject", 50);
        }
    }
}
