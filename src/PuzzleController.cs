/*
 * Tracks the placement of pieces for one puzzle and unlocks a play button that switches to a set
 * scene. Awake subscribes to the static piece-placed event and, if the profile already marks this
 * puzzle as completed, completes it at once. Otherwise each placement event for this puzzle number
 * counts up until the piece count is reached. Completion saves a persistent flag, which OnEnable
 * reads to set the button when the object is enabled again.
 */
using Profile;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

public class PuzzleController : MonoBehaviour
{
    [SerializeField]
    private int piecesCount;

    [SerializeField]
    private Button playButton;

    [SerializeField]
    private string sceneName;

    [Header("Номер пазла от 0 до 5")]
    [SerializeField]
    private int puzzleNum;

    private int placedCount;

    private bool isInited;
    private void OnEnable()
    {
        if (!isInited)
        {
            return;
        }
        if (playButton != null)
        {
            playButton.interactable = (int)SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().GetPersistentResourceCount($"PuzzleCompleted{puzzleNum}") > 0;
        }
    }

    private void Awake()
    {
        PuzzlePiece.PiecePlacedHandler += OnPiecePlaced;
        placedCount = 0;
        if (playButton != null)
        {
            playButton.interactable = false;
        }

        if ((int)SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().GetPersistentResourceCount($"PuzzleCompleted{puzzleNum}") > 0)
        {
            Complete();
        }

        isInited = true;
    }

    private void OnDestroy()
    {
        // Removes this controller from the static event so that a destroyed controller is not left
        // on it as a listener.
        PuzzlePiece.PiecePlacedHandler -= OnPiecePlaced;
    }

    private void OnPiecePlaced(int puzzleNum)
    {
        if (puzzleNum != this.puzzleNum)
        {
            return;
        }

        ++placedCount;
        // Pieces restored as already placed in their own Start raise the event too, so they are
        // counted here as well.
        if (placedCount == piecesCount)
        {
            Complete();
        }
    }

    private void Complete()
    {
        if (playButton != null)
        {
            playButton.interactable = true;
            // Clearing listeners first keeps repeated completion from adding duplicate scene
            // switches.
            playButton.onClick.RemoveAllListeners();
            playButton.onClick.AddListener(() =>
            {
                SceneSingleton<SceneSwitcher>.Instance.SwitchScene(sceneName);
            });

            SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().SavePersistentResourceCount($"PuzzleCompleted{puzzleNum}", 1);

            CompleteAchievement();
        }
    }

    private void CompleteAchievement()
    {
        var profile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>();
        if (!profile.IsAchievementComplete(Achievements.ASSEMBLE_PUZZLE.ToString()))
        {
            profile.CompleteAchievement(Achievements.ASSEMBLE_PUZZLE.ToString());
        }
    }
}
