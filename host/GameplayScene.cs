using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// The gameplay parts a level scene and the endless scene share: the camera with its cube, the
/// knight, the managers, the board, the canvas with its gameplay UI, CTimeControl, AddManager and
/// the transition; and the makers of the pieces, hazards and pickups (placed on the board, or as
/// templates under the prefab root for the spawners).
/// </summary>
public class GameplayScene
{
    /// <summary>
    /// The knight's tile after its three intro hops; the finish rows and the win count from row 10.
    /// </summary>
    public const int StartColumn = 3;
    public const int StartRow = 10;

    /// <summary>
    /// Board rows, from the row the intro hops start on (StartRow + 5) toward -z; rows recycle as
    /// the camera moves on.
    /// </summary>
    public const int BoardRows = 20;

    public Transform _prefabs;
    public CGameManager _manager;
    public CCamera _camera;
    public CPlayer _knight;
    public CCanvasManager _canvas;
    public CEnemyManager _enemies;
    public CHazardManager _hazards;
    public CCollectibleManager _collectibles;
    public CPowerUpManager _powerUps;
    public CChunkManager _chunks;

    GameObject _deathParticle;
    GameObject _coinPopup;
    GameObject _fireParticle;
    GameObject _explosionParticle;

    /// <summary>
    /// Builds the shared parts; the camera and the knight come before CGameManager, whose Start
    /// reads what theirs set up. The caller adds the chunks and what is on the board; aBeforeManager
    /// adds what must start before CGameManager (the endless spawners, which its Start fills).
    /// </summary>
    public static GameplayScene Create(bool aEndless, System.Action<GameplayScene> aBeforeManager = null)
    {
        GameplayScene scene = new GameplayScene();
        Transform prefabs = scene._prefabs = Build.PrefabRoot();
        scene._deathParticle = Build.Particle("DeathParticle", prefabs);
        scene._fireParticle = Build.Particle("FireParticle", prefabs);
        scene._explosionParticle = Build.Particle("ExplosionParticle", prefabs);
        scene._coinPopup = CoinPopup(prefabs);

        scene._camera = Build.Camera(new Vector3(StartColumn, 9f, StartRow + 3), new Vector3(70f, 180f, 0f), 3f);
        scene._knight = Build.Knight(new Vector3(StartColumn, 0f, StartRow), prefabs);

        scene._enemies = Build.Make<CEnemyManager>("EnemyManager", null);
        scene._enemies._materials = new List<Material> { Build.Blank("Enemy"), Build.Blank("Frozen") };
        scene._hazards = Build.Make<CHazardManager>("HazardManager", null);
        scene._collectibles = Build.Make<CCollectibleManager>("CollectibleManager", null);
        scene._powerUps = Build.Make<CPowerUpManager>("PowerUpManager", null);
        if (aBeforeManager != null)
        {
            aBeforeManager(scene);
        }

        CGameManager manager = scene._manager = Build.Manager(scene._camera, scene._knight, prefabs);
        manager._endless = aEndless;
        manager._map_lenght = BoardRows;
        manager._map_start = BoardRows - (StartRow + 5);
        Build.Board(prefabs);
        scene._chunks = Build.Make<CChunkManager>("ChunkManager", null);

        CCanvasManager canvas = scene._canvas = Build.Canvas(prefabs, false);
        // The title's animation hides it when it has played.
        canvas._levelTitlePanel.AddComponent<Animator>().AddEvent("", "Hide", 2f);
        canvas._levelTitlePanel.AddComponent<CLevelTitle>();

        Build.Services();
        return scene;
    }

    /// <summary>
    /// A chunk of scenery at the end of the chunk list.
    /// </summary>
    public CChunk AddChunk(CChunk.Type aType, float aLength)
    {
        CChunk chunk = Build.Make<CChunk>(aType.ToString(), null);
        chunk._type = aType;
        chunk._length = aLength;
        _chunks._chunks.Add(chunk);
        return chunk;
    }

    public CPawn Pawn(Transform aParent, float aX, float aZ)
    {
        return Piece<CPawn>("Pawn", aParent, aX, aZ, 2);
    }

    public CBishop Bishop(Transform aParent, float aX, float aZ)
    {
        return Piece<CBishop>("Bishop", aParent, aX, aZ, 4);
    }

    public CKing King(Transform aParent, float aX, float aZ)
    {
        return Piece<CKing>("King", aParent, aX, aZ, 6);
    }

    /// <summary>
    /// A piece: its mesh as child 0 (the freeze material goes there), the death particle, the coin
    /// popup of its capture and its jump curves.
    /// </summary>
    T Piece<T>(string aName, Transform aParent, float aX, float aZ, int aCoinValue) where T : CPiece
    {
        GameObject go = At(aName, aParent, aX, aZ);
        Build.Mesh("model", go.transform);
        T piece = go.AddComponent<T>();
        piece._deathParticle = _deathParticle;
        piece._coinParticle = _coinPopup;
        piece._hightCurve = Build.Curve(0f, 1f, 0f);
        piece._dephCurve = Build.Curve(0f, 1f);
        piece._sideCurve = Build.Curve(0f, 1f);
        Build.Set(piece, "_coinValue", aCoinValue);
        return piece;
    }

    /// <summary>
    /// The bomb: the bomb model (child 0) with its animations, the fire and explosion particles.
    /// </summary>
    public CBomb Bomb(Transform aParent, float aX, float aZ)
    {
        GameObject go = At("Bomb", aParent, aX, aZ);
        Build.Mesh("model", go.transform).gameObject.AddComponent<Animation>();
        CBomb bomb = go.AddComponent<CBomb>();
        bomb._fireParticle = _fireParticle;
        bomb._explosionParticle = _explosionParticle;
        return bomb;
    }

    public CCrack Crack(Transform aParent, float aX, float aZ)
    {
        GameObject go = At("Crack", aParent, aX, aZ);
        Build.Mesh("model", go.transform);
        return go.AddComponent<CCrack>();
    }

    /// <summary>
    /// A horseshoe: a spinning pivot (child 0) with the model, and the popup it leaves when taken.
    /// </summary>
    public CCoin Coin(Transform aParent, float aX, float aZ)
    {
        GameObject go = At("Coin", aParent, aX, aZ);
        CRotator rotator = Build.Make<CRotator>("pivot", go.transform);
        Build.Mesh("model", rotator.transform);
        CCoin coin = go.AddComponent<CCoin>();
        coin._rotator = rotator;
        coin._riseCurve = Build.Curve(0f, 1f);
        coin._alphaCurve = Build.Curve(0f, 1f);
        coin._coinParticle = _coinPopup;
        return coin;
    }

    /// <summary>
    /// The level key: a spinning pivot (child 0) with the shown and the greyed model, its sparkle.
    /// </summary>
    public CKey Key(Transform aParent, float aX, float aZ)
    {
        GameObject go = At("Key", aParent, aX, aZ);
        CRotator rotator = Build.Make<CRotator>("pivot", go.transform);
        CKey key = go.AddComponent<CKey>();
        key._type = CCollectible.CollectibleType.KEY;
        Build.Set(key, "_score", 20);
        key._rotator = rotator;
        key._rend = Build.Mesh("active", rotator.transform);
        key._activeKey = key._rend.gameObject;
        key._unactiveKey = Build.Mesh("inactive", rotator.transform).gameObject;
        key._particles = Build.Make("particles", go.transform, typeof(ParticleSystem));
        key._riseCurve = Build.Curve(0f, 1f);
        key._alphaCurve = Build.Curve(0f, 1f);
        return key;
    }

    public CChest Chest(Transform aParent, float aX, float aZ)
    {
        GameObject go = At("Chest", aParent, aX, aZ);
        Build.Mesh("model", go.transform);
        CChest chest = go.AddComponent<CChest>();
        chest._coinValue = 20;
        Build.Set(chest, "_score", 50);
        return chest;
    }

    public CPowerUp PowerUp(Transform aParent, CPowerUp.PowerUpType aType, float aX, float aZ)
    {
        GameObject go = At(aType.ToString(), aParent, aX, aZ);
        Build.Mesh("model", go.transform);
        CPowerUp powerUp = go.AddComponent<CPowerUp>();
        powerUp._type = aType;
        return powerUp;
    }

    static GameObject At(string aName, Transform aParent, float aX, float aZ)
    {
        GameObject go = Build.Make(aName, aParent);
        go.transform.position = new Vector3(aX, 0f, aZ);
        return go;
    }

    /// <summary>
    /// The "xN" horseshoe popup a capture or a horseshoe leaves: it rises, turns, fades and goes.
    /// </summary>
    static GameObject CoinPopup(Transform aPrefabs)
    {
        GameObject go = Build.Make("CoinPopup", aPrefabs);
        CRotator rotator = Build.Make<CRotator>("pivot", go.transform);
        CRiseAndFade popup = go.AddComponent<CRiseAndFade>();
        popup.pivot = rotator.transform;
        popup._rotator = rotator;
        popup._rend = Build.Mesh("horseshoe", rotator.transform);
        popup._valueText = Build.Make<TextMeshProUGUI>("value", go.transform);
        popup._riseCurve = Build.Curve(0f, 1f);
        popup._alphaCurve = Build.Curve(0f, 1f);
        popup._rotationCurve = Build.Curve(0f, 1f);
        return go;
    }
}
