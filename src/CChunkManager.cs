using UnityEngine;
using System.Collections.Generic;



// This script manages all the chunks in the game
public class CChunkManager : CSingleton<CChunkManager> {
	// ----------------------------------------------------------- PUBLIC VARIABLES --------------------------------------------------------------

	// Each chunk prefab is held in this list
	public List<GameObject> _chunkPrefabs = new List<GameObject>();

	// Each chunk instance is held in this list
	public List<CChunk> _chunks = new List<CChunk>();

	// ---------------------------------------------------------- PRIVATE VARIABLES --------------------------------------------------------------

	// Index of the last chunk
	int _lastChunkIndex = 0;

    // Reference point
    [SerializeField]
    GameObject _referencePoint = null;

    // Minimum distance of when to start spawning a new chunk
    public float _minDistance = -35.43f;

    // Distance from the beginning of the game to spawn the first chunk
    float _startingPoint = 20.1f;

    // A bit of added distance to spawn the chunk
    float _addedDistance = 5.0f;

    // ------------------------------------------------------------ IMPLEMENTATION ---------------------------------------------------------------

    // The Awake function
    public void Awake() {
        base.Awake();

        // Position each chunk
        PositionateChunks();
    }

    // The Start function: Gets the reference point from the camera
    void Start () {
        // This replaces any reference set in the Inspector; Update recycles chunks by comparing
        // them against this object's z.
        _referencePoint = CGameManager.Inst._camera._cube;

        // The last chunk instance is the last element in the chunk list
        SetLastChunk(_chunks.Count - 1);
	}

    // The Update function
    void Update() {
        // Check for every chunk
        for (int i = 0; i < _chunks.Count; i++) {
            // Holds a reference to the chunk
            CChunk chunk = _chunks[i];

            // If the DashBunnie has passed the chunk and jumps up, move the chunk back to the end of all chunks
            if (chunk._position.z - chunk._length - _addedDistance > _referencePoint.transform.position.z) {
                // Move this chunk to the last chunk plus its length
                CChunk lastChunk = _chunks[_lastChunkIndex];
                // Joins this chunk to the far end of the last chunk; for example, last at z -49.9
                // with length 40 gives z -89.9. The last chunk's transform is read, so a chunk
                // moved earlier this frame already counts.
                chunk.gameObject.transform.position = new Vector3(
                    lastChunk.transform.position.x,
                    lastChunk.transform.position.y,
                    lastChunk.transform.position.z - lastChunk._length
                );

                // Set the last chunk as this chunk
                SetLastChunk(i);
            }
        }
    }

    // This function sets the last chunk
    public void SetLastChunk(int aLastChunkIndex) {
		_lastChunkIndex = aLastChunkIndex;
	}

    // This function locates the chunks
    public void PositionateChunks() {
        // The starting position is a distance behind the beginning of the row
        Vector3 startPos = new Vector3(0.0f, 0.0f, _startingPoint);
        // This throws if _chunks is empty, so the list must be filled before Awake.
        _chunks[0].transform.position = startPos;

        for (int i = 1; i < _chunks.Count; i++) {
            // Each chunk covers its z down to z minus its length, and the next one starts there. A
            // start of 20.1 with lengths 30 and 40 gives z 20.1, -9.9 and -49.9.
            startPos += new Vector3(0.0f, 0.0f, -_chunks[i - 1]._length);
            _chunks[i].transform.position = startPos;
        }
    }

    // This function gets a chunk from the depth position given
    public CChunk GetChunk(float aDepth) {
        // To make a check easier, the depth will be get a bit farther
        aDepth += 0.5f;

        // Go for each chunk
        for (int i = 0; i < _chunks.Count; i++) {
            // Check if the depth is in between the chunk's limits
            if (aDepth < _chunks[i].transform.position.z) {
                // A chunk covers the open range (z - length, z), so a depth exactly on a boundary
                // matches neither chunk.
                if (aDepth > _chunks[i].transform.position.z - _chunks[i]._length) {
                    // Return the chunk found
                    return _chunks[i];
                }
            }
        }

        // Null when the depth lies outside every chunk, so callers must check it.
        return null;
    }

    // This function gets the world depending on the depth
    public int GetWorld(float aDepth) {
        // Check if its endless mode or not
        if (CGameManager.Inst._endless) {
            // To make a check easier, the depth will be get a bit farther
            aDepth += 0.5f;

            // Go for each chunk
            for (int i = 0; i < _chunks.Count; i++) {
                // Check if the depth is in between the chunk's limits
                if (aDepth < _chunks[i].transform.position.z) {
                    if (aDepth > _chunks[i].transform.position.z - _chunks[i]._length) {
                        // Switch to know what type
                        switch (_chunks[i]._type) {
                            // World numbers do not follow enum order: trees are world 3 and rocks
                            // are world 2.
                            case CChunk.Type.FOUNTAINS: return 1;
                            case CChunk.Type.TREES: return 3;
                            case CChunk.Type.ROCKS: return 2;
                            default: return 1;
                        }
                    }
                }
            }

            // A depth outside every chunk falls back to world 1.
            return 1;
        } else {
            // Integer division groups levels into worlds of _numberOfLevels each; with 5 per
            // world, level 7 is world 2. _numberOfLevels must not be zero.
            int world = (CGameManager.Inst._currentLevel / CGame.Inst._numberOfLevels) + 1;

            return world;
        }
    }
} // CChunkManager
