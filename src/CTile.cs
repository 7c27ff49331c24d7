/*
 * A Unity component that picks the material for one board tile from the shared CBoard.Inst
 * instance. The choice depends on the tile's colour type (WHITE or BLACK), its world (1 to 3),
 * flags marking it as finish line, starting line or generic black-and-white, and whether its local
 * x is exactly 0 or 5. SetType stores the type and world and applies the matching material. Hover
 * swaps in a red or green material, and Update later calls SetType again with the stored values to
 * restore it. Awake must run before any of these so the renderer is cached.
 */
using UnityEngine;

/// <summary>
/// Board behaviors
/// </summary>
public class CTile : MonoBehaviour
{
    #region Public Types, Constants, and Enumerations
    /// <summary>
    /// Type codes are floats compared by exact equality in SetType and the SetAs methods, so a
    /// value other than 1 or 2 leaves the material unchanged.
    /// </summary>
    public const float WHITE = 1;
    public const float BLACK = 2;

    public Color _whiteColor;
    public Color _blackColor;
    public Color _greenColor;
    public Color _redColor;
    public Color _blueColor;

    public Color _finishColorWhite;
    public Color _finishColorBlack;
    public Color _finishColorGolden;

    /// <summary>
    /// SetType checks these flags in this order: finish line, then starting line, then
    /// black-and-white. If several are set, the earliest one decides the material.
    /// </summary>
    public bool _isFinishLine = false;
    public bool _isStartingLine = false;
    public bool _isBlackAndWhite = false;
    #endregion // Public Types, Constants, and Enumerations

    #region Protected and Internal Data Members
    /// <summary>
    /// Every material change goes through this renderer; SetType and the SetAs methods skip their
    /// type-based assignments when it is null.
    /// </summary>
    private MeshRenderer _meshRend;
    #endregion // Protected and Internal Data Members

    #region Private Types, Constants, Enumerations, and Data Members
    /// <summary>
    /// Together with _keepColor and _timeHovered, this drives the automatic return from a hover
    /// colour to the base material in Update.
    /// </summary>
    private bool _hovered = false;
    private bool _keepColor = false;

    /// <summary>
    /// Seconds accumulated since the last Hover call. Hover resets it to 0, and it only grows while
    /// _keepColor is false.
    /// </summary>
    private float _timeHovered = 0;
    #endregion // Private Types, Constants, Enumerations, and Data Members

    #region Public Properties
    /// <summary>
    /// Holds the last type given to SetType. Update passes it back to SetType to restore the base
    /// look after a hover.
    /// </summary>
    public float _type = WHITE;

    public float _height;

    /// <summary>
    /// Selects the per-world material set. A value outside 1 to 3 matches no branch, so the current
    /// material stays as it is.
    /// </summary>
    public int _world = 1;
    #endregion // Public Properties

    #region Public Methods

    /// <summary>
    /// Hover compares its int argument against these casts. Blue, and any other value, falls to the
    /// last branch, which applies the red materials.
    /// </summary>
    public enum TileColor
    {
        Red,
        Green,
        Blue,
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Shown or hidden by SetSignal, so it has to be assigned before that is called.
    /// </summary>
    public GameObject _signal;

    public Animation _signalAnim;

    private void Awake()
    {
        // GetComponentInChildren checks this GameObject first, then its children, and returns the
        // first MeshRenderer it finds.
        _meshRend = transform.GetComponentInChildren<MeshRenderer>();
    }
    
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // While _keepColor is true the timer does not advance. After UnHover clears it, the revert
        // happens about 0.1 s later, because _hovered is still true.
        if ((_hovered == true) && (_keepColor == false))
        {
            _timeHovered += Time.deltaTime;

            // At 60 fps each frame adds about 0.0167 s, so the base material returns after roughly
            // six or seven frames. If Hover is called every frame, the timer keeps resetting and
            // the hover colour stays.
            if (_timeHovered > 0.1f)
            {
                // Reapplies the base material using the stored type and world, so the finish,
                // start and black-and-white flags are evaluated again.
                SetType(_type, _world);

                _hovered = false;
            }
        }
    }

    /// <summary>
    /// aWorld defaults to 1, so a caller that leaves it out also resets the tile's world to 1.
    /// </summary>
    public void SetType(float aType, int aWorld = 1)
    {
        _world = aWorld;

        _type = aType;

        if (aType == WHITE)
        {
            if (_meshRend != null)
            {
                if (_isFinishLine == true)
                {
                    // Local x is compared exactly against 0 and 5. Tiles at those positions get
                    // the gold material; the rest get the white finish material for their world.
                    if (transform.localPosition.x == 0 || transform.localPosition.x == 5f)
                    {
                        if (_world == 1)
                            _meshRend.material = CBoard.Inst._tileFinishGoldW1;
                        else if (_world == 2)
                            _meshRend.material = CBoard.Inst._tileFinishGoldW2;
                        else if (_world == 3)
                            _meshRend.material = CBoard.Inst._tileFinishGoldW3;
                    }
                    else
                    {
                        if (_world == 1)
                            _meshRend.material = CBoard.Inst._tileFinishWhiteW1;
                        else if (_world == 2)
                            _meshRend.material = CBoard.Inst._tileFinishWhiteW2;
                        else if (_world == 3)
                            _meshRend.material = CBoard.Inst._tileFinishWhiteW3;
                    }
                }
                else if (_isStartingLine == true)
                {
                    // Starting-line tiles use exactly the same gold and finish materials as
                    // finish-line tiles.
                    if (transform.localPosition.x == 0 || transform.localPosition.x == 5f)
                    {
                        if (_world == 1)
                            _meshRend.material = CBoard.Inst._tileFinishGoldW1;
                        else if (_world == 2)
                            _meshRend.material = CBoard.Inst._tileFinishGoldW2;
                        else if (_world == 3)
                            _meshRend.material = CBoard.Inst._tileFinishGoldW3;
                    }
                    else
                    {
                        if (_world == 1)
                            _meshRend.material = CBoard.Inst._tileFinishWhiteW1;
                        else if (_world == 2)
                            _meshRend.material = CBoard.Inst._tileFinishWhiteW2;
                        else if (_world == 3)
                            _meshRend.material = CBoard.Inst._tileFinishWhiteW3;
                    }
                }
                else if (_isBlackAndWhite == true)
                {
                    // In black-and-white mode neither position nor world changes the result:
                    // worlds 1 to 3 all get the same generic material, and any other world leaves
                    // the material unchanged.
                    if (transform.localPosition.x == 0 || transform.localPosition.x == 5f)
                    {
                        if (_world == 1)
                            _meshRend.material = CBoard.Inst._tileWhiteGeneric;
                        else if (_world == 2)
                            _meshRend.material = CBoard.Inst._tileWhiteGeneric;
                        else if (_world == 3)
                            _meshRend.material = CBoard.Inst._tileWhiteGeneric;
                    }

                    else
                    {
                        if (_world == 1)
                            _meshRend.material = CBoard.Inst._tileWhiteGeneric;
                        else if (_world == 2)
                            _meshRend.material = CBoard.Inst._tileWhiteGeneric;
                        else if (_world == 3)
                            _meshRend.material = CBoard.Inst._tileWhiteGeneric;
                    }
                }
                else
                {
                    // Plain tiles with no flags set use the ordinary white material for their
                    // world.
                    if (_world == 1)
                        _meshRend.material = CBoard.Inst._tileWhiteW1;
                    else if (_world == 2)
                        _meshRend.material = CBoard.Inst._tileWhiteW2;
                    else if (_world == 3)
                        _meshRend.material = CBoard.Inst._tileWhiteW3;
                }
            }
        }
        else if (aType == BLACK)
        { 
            // The BLACK branch mirrors the WHITE one. The gold tiles at x 0 or 5 stay gold; the
            // rest use black materials.
            if (_meshRend != null)
            {
                if (_isFinishLine == true)
                {
                    if (transform.localPosition.x == 0 || transform.localPosition.x == 5f)
                    {
                        if (_world == 1)
                            _meshRend.material = CBoard.Inst._tileFinishGoldW1;
                        else if (_world == 2)
                            _meshRend.material = CBoard.Inst._tileFinishGoldW2;
                        else if (_world == 3)
                            _meshRend.material = CBoard.Inst._tileFinishGoldW3;
                    }
                    else
                    {
                        if (_world == 1)
                            _meshRend.material = CBoard.Inst._tileFinishBlackW1;
                        else if (_world == 2)
                            _meshRend.material = CBoard.Inst._tileFinishBlackW2;
                        else if (_world == 3)   
                            _meshRend.material = CBoard.Inst._tileFinishBlackW3;
                    }
                }
                else if (_isStartingLine == true)
                {
                    if (transform.localPosition.x == 0 || transform.localPosition.x == 5f)
                    {
                        if (_world == 1)
                            _meshRend.material = CBoard.Inst._tileFinishGoldW1;
                        else if (_world == 2)
                            _meshRend.material = CBoard.Inst._tileFinishGoldW2;
                        else if (_world == 3)
                            _meshRend.material = CBoard.Inst._tileFinishGoldW3;
                    }
                    else
                    {
                        if (_world == 1)
                            _meshRend.material = CBoard.Inst._tileFinishBlackW1;
                        else if (_world == 2)
                            _meshRend.material = CBoard.Inst._tileFinishBlackW2;
                        else if (_world == 3)
                            _meshRend.material = CBoard.Inst._tileFinishBlackW3;
                    }
                }
                else if (_isBlackAndWhite == true)
                {
                    if (transform.localPosition.x == 0 || transform.localPosition.x == 5f)
                    {
                        if (_world == 1)
                            _meshRend.material = CBoard.Inst._tileBlackGeneric;
                        else if (_world == 2)
                            _meshRend.material = CBoard.Inst._tileBlackGeneric;
                        else if (_world == 3)
                            _meshRend.material = CBoard.Inst._tileBlackGeneric;
                    }
                    else
                    {
                        if (_world == 1)
                            _meshRend.material = CBoard.Inst._tileBlackGeneric;
                        else if (_world == 2)
                            _meshRend.material = CBoard.Inst._tileBlackGeneric;
                        else if (_world == 3)
                            _meshRend.material = CBoard.Inst._tileBlackGeneric;
                    }
                }
                else
	            {
                    if (_world == 1)
                        _meshRend.material = CBoard.Inst._tileBlackW1;
                    else if (_world == 2)
                        _meshRend.material = CBoard.Inst._tileBlackW2;
                    else if (_world == 3)
                        _meshRend.material = CBoard.Inst._tileBlackW3;
                }
            }
        }
    }

    /// <summary>
    /// Only clears _keepColor and changes no material. The revert is left to Update, which works
    /// only if an earlier Hover set _hovered.
    /// </summary>
    public void UnHover()
    {
        _keepColor = false;
    }

    /// <summary>
    /// With the defaults (red, keepColor false), the tile shows red and returns to its base
    /// material after about 0.1 s.
    /// </summary>
    public void Hover(int aColor = (int)TileColor.Red, bool keepColor = false)
    {
        _keepColor = keepColor;

        // The world check picks the matching red, green or fallback material, in the same way as
        // SetType.
        if (aColor == (int)TileColor.Red)
        {
            if (_world == 1)
                _meshRend.material = CBoard.Inst._tileRedW1;
            else if (_world == 2)
                _meshRend.material = CBoard.Inst._tileRedW2;
            else if (_world == 3)
                _meshRend.material = CBoard.Inst._tileRedW3;
        }
        else if (aColor == (int)TileColor.Green)
        {
            if (_world == 1)
                _meshRend.material = CBoard.Inst._tileGreenW1;
            else if (_world == 2)
                _meshRend.material = CBoard.Inst._tileGreenW2;
            else if (_world == 3)
                _meshRend.material = CBoard.Inst._tileGreenW3;
        }
        else
        {
            if (_world == 1)
                _meshRend.material = CBoard.Inst._tileRedW1;
            else if (_world == 2)
                _meshRend.material = CBoard.Inst._tileRedW2;
            else if (_world == 3)
                _meshRend.material = CBoard.Inst._tileRedW3;
        }

        // Marks the tile as hovered and restarts the timer, so each new Hover call extends how
        // long the hover colour is shown.
        _hovered = true;
        _timeHovered = 0f;
    }

    /// <summary>
    /// Always uses the world 1 materials, whatever _world is. A later SetType call replaces them
    /// with the materials for the tile's own world.
    /// </summary>
    public void SetAsFinishLine()
    {
        _isFinishLine = true;

        if (_type == WHITE)
        {
            if (_meshRend != null)
            {
                _meshRend.material = CBoard.Inst._tileFinishWhiteW1;
            }
        }
        else if (_type == BLACK)
        {
            if (_meshRend != null)
            {
                _meshRend.material = CBoard.Inst._tileFinishBlackW1;
            }
        }

        // This check runs after the type branch, so at x 0 or 5 the gold material replaces the
        // white or black one just set.
        if (transform.localPosition.x == 0 || transform.localPosition.x == 5f)
        {
            _meshRend.material = CBoard.Inst._tileFinishGoldW1;
            return;
        }
    }

    /// <summary>
    /// Sets the same materials as SetAsFinishLine but marks the tile as a starting line, which
    /// later SetType calls respect.
    /// </summary>
    public void SetAsStartingLine()
    {
        _isStartingLine = true;

        if (_type == WHITE)
        {
            if (_meshRend != null)
            {
                _meshRend.material = CBoard.Inst._tileFinishWhiteW1;
            }
        }
        else if (_type == BLACK)
        {
            if (_meshRend != null)
            {
                _meshRend.material = CBoard.Inst._tileFinishBlackW1;
            }
        }

        if (transform.localPosition.x == 0 || transform.localPosition.x == 5f)
        {
            _meshRend.material = CBoard.Inst._tileFinishGoldW1;
            return;
        }
    }

    /// <summary>
    /// Uses the generic materials whatever the position, with no gold tiles, matching the
    /// black-and-white branch of SetType.
    /// </summary>
    public void SetAsBlackAndWhite()
    {
        _isBlackAndWhite = true;

        if (_type == WHITE)
        {
            if (_meshRend != null)
            {
                _meshRend.material = CBoard.Inst._tileWhiteGeneric;
            }
        }
        else if (_type == BLACK)
        {
            if (_meshRend != null)
            {
                _meshRend.material = CBoard.Inst._tileBlackGeneric;
            }
        }
    }

    /// <summary>
    /// Sets the starting-line flag, so a later SetType treats the tile as a starting line. The
    /// position check comes first and returns early, so tiles at x 0 or 5 never get the type
    /// material.
    /// </summary>
    public void SetAsCarpet()
    {
        _isStartingLine = true;

        if (transform.localPosition.x == 0 || transform.localPosition.x == 5f)
        {
            _meshRend.material = CBoard.Inst._tileFinishGoldW1;
            return;
        }

        if (_type == WHITE)
        {
            if (_meshRend != null)
            {
                _meshRend.material = CBoard.Inst._tileFinishWhiteW1;
            }
        }
        else if (_type == BLACK)
        {
            if (_meshRend != null)
            {
                _meshRend.material = CBoard.Inst._tileFinishBlackW1;
            }
        }
    }

    /// <summary>
    /// SetActive shows or hides the signal object; activate true makes it visible.
    /// </summary>
    public void SetSignal(bool activate)
    {
        _signal.SetActive(activate);
    }

    #endregion // Public Methods
}
