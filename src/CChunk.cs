using UnityEngine;



// This script holds all the needed info of each chunk
public class CChunk : MonoBehaviour {
	// ----------------------------------------------------------- PUBLIC VARIABLES --------------------------------------------------------------

	// Different types of chunks
	public enum Type {
		FOUNTAINS,
		TREES,
		ROCKS
	} // enum Type

	// Type of this instance of a chunk
	public Type _type;

    // Length of the chunk
    public float _length;

    // Position of the chunk
    public Vector3 _position;

    // ------------------------------------------------------------ IMPLEMENTATION ---------------------------------------------------------------

    // The Start function
    void Start() {

    }

    // The Update function: Updates the position of the chunk in case it was changed
    void Update() {
        // The manager's recycling check reads this copy, so a moved chunk only counts at its new
        // place after this runs.
        _position = transform.position;
    }
} // CChunk
