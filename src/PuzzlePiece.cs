/*
 * A draggable, rotatable puzzle piece that snaps onto a place marker it spawns and records itself
 * in the player profile. Start derives a level number from the puzzle number and the object's
 * name. It shows the piece only if that level was finished with three stars or the cheat is on. It
 * then either places the piece at once, if it is already recorded, or scatters and turns it at
 * random. Dragging moves the piece by the pointer's world delta, and a click without a drag turns
 * it a quarter turn.
 */
using Profile;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class PuzzlePiece : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerClickHandler
{
    /// <summary>
    /// The event is static, so all pieces share one list of subscribers; listeners receive the
    /// puzzle number and filter on it themselves.
    /// </summary>
    public static Action<int> PiecePlacedHandler = null;

    private static readonly int Thinkness = Shader.PropertyToID("_OutlineThinkness");
    private static readonly int Color = Shader.PropertyToID("_OutlineColor");
    private static readonly int OutlineEnabled = Shader.PropertyToID("_OutlineEnabled");

    [SerializeField]
    private string puzzleResourceName;

    [Header("Номер пазла от 0 до 5")]
    [SerializeField]
    private int puzzleNum;

    [SerializeField, ColorUsage(true, true)]
    private Color color;

    [SerializeField]
    private float minDistance;

    [SerializeField]
    private GameObject placePrefab;

    private Material material;

    private const float MAX_Y_POS = 10.0f;

    private bool isDragged;

    private bool isPlaced;

    private float outlineThinkness;
    private Transform place;

    private bool isUnlocked;

    private int puzzleIndx;

    private int levelNum;

    private Vector2 lastMousePosition;

    private void Start()
    {
        // The object's name must parse as an integer; a piece named 3 in puzzle 2 gives level 23.
        puzzleIndx = int.Parse(gameObject.name);

        levelNum = puzzleNum * 10 + puzzleIndx;

        // Numbers above 50 map to bonus levels by piece index; for example, puzzle 5 piece 2 gives
        // 52 and reads Level bonus 2.
        var levelName = levelNum <= 50 ? $"Level {levelNum}" : $"Level bonus {puzzleIndx}";
        

        var result = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().GetLevelResult(levelName);
        isUnlocked = result.Complete && result.StarsCount >= 3;
        isUnlocked |= PuzzleCheat.Enabled;
        // A locked piece is deactivated here, but Start still runs to its end.
        gameObject.SetActive(isUnlocked);

        isPlaced = (int)SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().GetPersistentResourceCount($"PuzzleCompleted{puzzleNum}") > 0;
        // A record for either the whole puzzle or this single piece counts as placed.
        isPlaced |= (int)SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().GetPersistentResourceCount($"PieceCompleted{levelNum}") > 0;

        material = GetComponent<SpriteRenderer>().material;
        // The marker is spawned at the piece's position in the scene before it is scattered, so
        // that spot becomes its target.
        if (place == null)
        {
            place = Instantiate(placePrefab, transform.position, Quaternion.identity).transform;
        }

        if (isPlaced)
        {
            PlacePiece();
            return;
        }
        else
        {
            GetComponent<PolygonCollider2D>().enabled = true;
            GetComponent<SpriteRenderer>().sortingOrder = puzzleIndx;
            material.SetFloat(OutlineEnabled, 1);
        }

        // The int overload excludes the upper bound, so a piece starts one to three quarter turns
        // from upright and cannot snap until it is turned back.
        var rotate = UnityEngine.Random.Range(1, 4);
        Rotate(rotate);
        // Gives x from -0.5 to 1.5 and y from -1.5 to 2.5.
        transform.position = new Vector3(UnityEngine.Random.Range(1f, 3f) - 1.5f, UnityEngine.Random.Range(1f, 5f) - 2.5f, 0);

        outlineThinkness = material.GetFloat(Thinkness);

        material.SetColor(Color, color);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        lastMousePosition = Camera.main.ScreenToWorldPoint(eventData.position);
        isDragged = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isPlaced)
        {
            return;
        }

        var mouseWorldPos = (Vector2)Camera.main.ScreenToWorldPoint(eventData.position);
        var dif = mouseWorldPos - lastMousePosition;

        // The pointer is ignored beyond 5.2 world units on either axis, and lastMousePosition is
        // not updated, so the next move back inside applies the whole jump.
        if(Math.Abs(mouseWorldPos.x) > 5.2f || Math.Abs(mouseWorldPos.y) > 5.2f)
        {
            return;
        }


        var nextPos = transform.position + new Vector3(dif.x, dif.y, transform.position.z);

        transform.position = nextPos;

        lastMousePosition = mouseWorldPos;

        if (Vector3.Distance(transform.position, place.position) < minDistance)
        {
            // Snaps only when the piece is near its place and upright to the nearest degree, since
            // quarter turns leave float error in the angle.
            if(Mathf.Round(transform.eulerAngles.z) % 360 == 0)
            {
                PlacePiece();
            }
        }
    }

    private void PlacePiece()
    {
        transform.position = place.position;
        GetComponent<PolygonCollider2D>().enabled = false;

        PiecePlacedHandler?.Invoke(puzzleNum);
        isPlaced = true;
        // Sorting order -1 puts a placed piece behind the loose ones, whose order is their index.
        GetComponent<SpriteRenderer>().sortingOrder = -1;
        material.SetFloat(OutlineEnabled, 0);
        var puzzleNumb = puzzleNum * 10 + puzzleIndx;
        SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().SavePersistentResourceCount($"PieceCompleted{puzzleNumb}", 1);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    public void Unlock()
    {
        isUnlocked = true;

        gameObject.SetActive(true);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A drag sets isDragged, so the click that ends a drag only clears the flag and does not
        // rotate.
        if (!isDragged)
        {
            Rotate();
        }

        isDragged = false;
    }

    private void Rotate(float count = 1f)
    {
        transform.RotateAround(transform.position, Vector3.forward, -90 * count);

        if (transform.localPosition.y > MAX_Y_POS)
        {
            transform.localPosition -= Vector3.up;
        }
    }

    public void SwapPosition(PuzzlePiece other)
    {
        var mainLocalPos = transform.localPosition;
        transform.localPosition = other.transform.localPosition;

        other.transform.localPosition = mainLocalPos;
    }
}
