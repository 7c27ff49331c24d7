/*
 * Builds and maintains a Unity tile board as a list of row GameObjects holding tile instances,
 * plus a parallel list of CRowTable records that mirror each tile's x, z and height for lookups.
 * Create lays out a checkerboard play board with a carpet on its first six rows and, outside
 * endless mode, a staircase of finish steps. CreateMenu lays out a wider, longer board split
 * across three worlds instead. During play, CheckRows recycles front rows to the back and
 * CheckForTiles moves back rows to the front, and both keep _map and _mapTable in the same order.
 * GetTile and GetTileTable search the table by coordinates, and SetDimensions must run before a
 * builder for a new size to take effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class CBoard : CSingleton<CBoard>
{
    #region tile types assets
    public GameObject _tileAsset;
    /// <summary>
    /// Record of one tile's coordinates: _x is its world x and _y is its world z, both cast to int,
    /// and _height is its raised height. Because it is a class, entries fetched from a row's list
    /// are references, so writing _height through them updates the stored table.
    /// </summary>
    [System.Serializable]
    public class CTileTable
    {
        public int _x, _y;
        public float _height;

        public CTileTable(int aX, int aY, float aHeight)
        {
            _x = aX;
            _y = aY;
            _height = aHeight;
        }
    }
    /// <summary>
    /// One row's tile records, in the same order the tiles were created as children of the row
    /// GameObject. _y starts as the row index in the builders, and CheckRows and CheckForTiles
    /// overwrite it with the row object's z.
    /// </summary>
    [System.Serializable]
    public class CRowTable
    {
        public List<CTileTable> _tiles;
        public int _y;
    }
    


    #endregion
    #region Materials
    public Material _tileWhiteGeneric;
    public Material _tileBlackGeneric;
    [Space(1)]
    [Header("World 1")]
    public Material _tileWhiteW1;
    public Material _tileBlackW1;
    public Material _tileRedW1;
    public Material _tileGreenW1;
    public Material _tileFinishWhiteW1;
    public Material _tileFinishBlackW1;
    public Material _tileFinishGoldW1;
    [Space(1)]
    [Header("World 2")]
    public Material _tileWhiteW2;
    public Material _tileBlackW2;
    public Material _tileRedW2;
    public Material _tileGreenW2;
    public Material _tileFinishWhiteW2;
    public Material _tileFinishBlackW2;
    public Material _tileFinishGoldW2;
    [Space(1)]
    [Header("World 3")]
    public Material _tileWhiteW3;
    public Material _tileBlackW3;
    public Material _tileRedW3;
    public Material _tileGreenW3;
    public Material _tileFinishWhiteW3;
    public Material _tileFinishBlackW3;
    public Material _tileFinishGoldW3;

    #endregion
    #region private
    /// <summary>
    /// Rise of one finish step; step h of the staircase stands at h times this value, capped at 7
    /// steps (3.01).
    /// </summary>
    float _stepHeight = 0.43f;
    /// <summary>
    /// Subtracted from the step height of columns 0 and 5, the outer columns at the default width
    /// of 6.
    /// </summary>
    float _stepHeightSidesOffset = -0.02f;
    /// <summary>
    /// Row count built by Create, and the distance in z a row jumps when CheckRows recycles it.
    /// </summary>
    private int _map_lenght = 15;
    private int _map_width = 6;
    /// <summary>
    /// Together with _map_lenght it fixes the first row's z: 15 - 12 = 3, so rows of Create run
    /// from z 3 down to z -11.
    /// </summary>
    private int _map_start = 12;

    /// <summary>
    /// Row GameObjects ordered from highest z to lowest; index k here always pairs with index k of
    /// _mapTable.
    /// </summary>
    private List<GameObject> _map;
    private List<CRowTable> _mapTable;

    #endregion

    #region Default
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion
    #region Creation
    public void Create()
    {
        // Both lists are replaced, so calling Create again starts fresh lists while earlier row
        // objects stay parented under this transform.
        _map = new List<GameObject>();
        _mapTable = new List<CRowTable>();
        for (int i = 0; i < _map_lenght; i++)
        {
            CRowTable rowTable = new CRowTable();
            rowTable._tiles = new List<CTileTable>();
            rowTable._y = i;

            // A bare row parent; its tiles are placed in world space, so moving this object later
            // moves the whole row at once.
            GameObject rowObject = new GameObject("row" + i);
            rowObject.transform.parent = transform;
            for (int j = 0; j < _map_width; j++)
            {

                float yPos = 0;
                float xRot = 0;
                float yRot = 0;
                float zRot = 0;
                // All angles are zero, so tiles spawn unrotated; the swapped y and z slots have no
                // effect while both stay zero.
                Vector3 rotation = new Vector3(xRot, zRot, yRot);
                // Row i sits at z = -i + 3 with the default sizes, so row 0 is at z 3 and row 14
                // at z -11, one unit apart; column j sits at x = j.
                CTile tile = Instantiate(_tileAsset, new Vector3(j, yPos, -i + (_map_lenght - _map_start)), Quaternion.Euler(rotation), rowObject.transform).GetComponent<CTile>();
                // The world index depends only on the tile's z, so every tile in a row gets the
                // same world.
                int world = CChunkManager.Inst.GetWorld(tile.transform.position.z);
                // Tiles whose column and row share parity are black, others white: (0,0) and (1,1)
                // are black, (1,0) and (0,1) are white.
                if (j % 2 == 0 && i % 2 == 0)
                {
                    tile.SetType(CTile.BLACK, world);
                }
                else if (j % 2 != 0 && i % 2 != 0)
                {
                    tile.SetType(CTile.BLACK, world);
                }
                else
                {
                    tile.SetType(CTile.WHITE, world);
                }
                // The record is added before any finish step is applied, so the step branches
                // below fetch it back by index j to update its height.
                rowTable._tiles.Add(new CTileTable((int)tile.transform.position.x, (int)tile.transform.position.z, tile._height));

                // Endless mode never builds finish steps; a finish step also sets this row's entry.
                if (!CGameManager.Inst._endless)
                {
                    // With _mapLength 100, z -90 and z -91 form the flat first step at 0.43. Outer
                    // columns get 0.41.
                    if (tile.transform.position.z == 10 - CGameManager.Inst._mapLength)
                    {
                        tile.SetAsBlackAndWhite();
                        tile._height = _stepHeight;

                        if(j == 0 || j == 5)
                        {
                            tile._height += _stepHeightSidesOffset;
                        }
                        CTileTable tileTable = rowTable._tiles[j];
                      tileTable._height = tile._height;
                        tile.transform.position = new Vector3(tile.transform.position.x, tileTable._height, tile.transform.position.z);
                    }
                    else if (tile.transform.position.z == 9 - CGameManager.Inst._mapLength)
                    {
                        tile.SetAsBlackAndWhite();
                        tile._height = _stepHeight;
                        if (j == 0 || j == 5)
                        {
                            tile._height += _stepHeightSidesOffset;
                        }
                        CTileTable tileTable = rowTable._tiles[j];
                        tileTable._height = tile._height;
                        tile.transform.position = new Vector3(tile.transform.position.x, tileTable._height, tile.transform.position.z);
                    }
                    // Steps 2 to 6 climb one rise each. With _mapLength 100, z -92 stands at 0.86
                    // and z -96 at 2.58.
                    for (int h = 2; h < 7; h++)
                    {
                        if (tile.transform.position.z == 10 - h - CGameManager.Inst._mapLength)
                        {
                            tile.SetAsFinishLine();
                            tile._height = _stepHeight * h;
                            if (j == 0 || j == 5)
                            {
                                tile._height += _stepHeightSidesOffset;
                            }
                            CTileTable tileTable = rowTable._tiles[j];
                            tileTable._height = tile._height;
                            tile.transform.position = new Vector3(tile.transform.position.x, tileTable._height, tile.transform.position.z);
                        }
                    }
                    // The next twelve rows, z -97 to -108 when _mapLength is 100, hold the top
                    // height of 7 rises (3.01).
                    for (int h = 7; h < 19; h++)
                    {
                        if (tile.transform.position.z == 10 - h - CGameManager.Inst._mapLength)
                        {
                            tile.SetAsFinishLine();
                            tile._height = _stepHeight * 7;
                            if (j == 0 || j == 5)
                            {
                                tile._height += _stepHeightSidesOffset;
                            }
                            CTileTable tileTable = rowTable._tiles[j];
                            tileTable._height = tile._height;
                            tile.transform.position = new Vector3(tile.transform.position.x, tileTable._height, tile.transform.position.z);
                        }
                    }

                }
                
            }
            _map.Add(rowObject);
            _mapTable.Add(rowTable);
        }

        // The first six rows become carpet, which needs _map_lenght of at least 6 or the index
        // runs past _map; the tile lookup just reaches the row's full child list.
        for(int i = 0; i < 6; i++)
        {
            GameObject row = _map[i];
            CTile tile = row.transform.GetChild(0).GetComponent<CTile>();
            CTile[] storeTiles = tile.transform.parent.GetComponentsInChildren<CTile>();
            for (int j = 0; j < storeTiles.Length; j++)
            {
                storeTiles[j].SetAsCarpet();
            }
        }
    }

    /// <summary>
    /// Same layout rules as Create but with 90 rows and 26 columns (x -10 to 15 at width 6). No
    /// finish steps or carpet are applied, and worlds are fixed by row band rather than by z.
    /// </summary>
    public void CreateMenu()
    {
        _map = new List<GameObject>();
        _mapTable = new List<CRowTable>();
        // Rows 0 to 30 use world 1, rows 31 to 53 world 2 and rows 54 to 89 world 3; only the
        // world number differs between the three loops.
        for (int i = 0; i < 31; i++)
        {
            CRowTable rowTable = new CRowTable();
            rowTable._tiles = new List<CTileTable>();
            rowTable._y = i;

            GameObject rowObject = new GameObject("row" + i);
            rowObject.transform.parent = transform;
            for (int j = -10; j < _map_width + 10; j++)
            {

                float yPos = 0;
                float xRot = 0;
                float yRot = 0;
                float zRot = 0;
                Vector3 rotation = new Vector3(xRot, zRot, yRot);
                CTile tile = Instantiate(_tileAsset, new Vector3(j, yPos, -i + (_map_lenght - _map_start)), Quaternion.Euler(rotation), rowObject.transform).GetComponent<CTile>();
                int world = 1;
                // With j negative, j % 2 is 0 or -1, so the != 0 test still counts negative odd
                // columns as odd and the checkerboard continues past x 0.
                if (j % 2 == 0 && i % 2 == 0)
                {
                    tile.SetType(CTile.BLACK, world);
                }
                else if (j % 2 != 0 && i % 2 != 0)
                {
                    tile.SetType(CTile.BLACK, world);
                }
                else
                {
                    tile.SetType(CTile.WHITE, world);
                }

                rowTable._tiles.Add(new CTileTable((int)tile.transform.position.x, (int)tile.transform.position.z, tile._height));

            }
            _map.Add(rowObject);
            _mapTable.Add(rowTable);
        }

        for (int i = 31; i < 54; i++)
        {
            CRowTable rowTable = new CRowTable();
            rowTable._tiles = new List<CTileTable>();
            rowTable._y = i;

            GameObject rowObject = new GameObject("row" + i);
            rowObject.transform.parent = transform;
            for (int j = -10; j < _map_width + 10; j++)
            {

                float yPos = 0;
                float xRot = 0;
                float yRot = 0;
                float zRot = 0;
                Vector3 rotation = new Vector3(xRot, zRot, yRot);
                CTile tile = Instantiate(_tileAsset, new Vector3(j, yPos, -i + (_map_lenght - _map_start)), Quaternion.Euler(rotation), rowObject.transform).GetComponent<CTile>();
                int world = 2;
                if (j % 2 == 0 && i % 2 == 0)
                {
                    tile.SetType(CTile.BLACK, world);
                }
                else if (j % 2 != 0 && i % 2 != 0)
                {
                    tile.SetType(CTile.BLACK, world);
                }
                else
                {
                    tile.SetType(CTile.WHITE, world);
                }

                rowTable._tiles.Add(new CTileTable((int)tile.transform.position.x, (int)tile.transform.position.z, tile._height));

            }
            _map.Add(rowObject);
            _mapTable.Add(rowTable);
        }

        for (int i = 54; i < 90; i++)
        {
            CRowTable rowTable = new CRowTable();
            rowTable._tiles = new List<CTileTable>();
            rowTable._y = i;

            GameObject rowObject = new GameObject("row" + i);
            rowObject.transform.parent = transform;
            for (int j = -10; j < _map_width + 10; j++)
            {

                float yPos = 0;
                float xRot = 0;
                float yRot = 0;
                float zRot = 0;
                Vector3 rotation = new Vector3(xRot, zRot, yRot);
                CTile tile = Instantiate(_tileAsset, new Vector3(j, yPos, -i + (_map_lenght - _map_start)), Quaternion.Euler(rotation), rowObject.transform).GetComponent<CTile>();
                int world = 3;
                if (j % 2 == 0 && i % 2 == 0)
                {
                    tile.SetType(CTile.BLACK, world);
                }
                else if (j % 2 != 0 && i % 2 != 0)
                {
                    tile.SetType(CTile.BLACK, world);
                }
                else
                {
                    tile.SetType(CTile.WHITE, world);
                }

                rowTable._tiles.Add(new CTileTable((int)tile.transform.position.x, (int)tile.transform.position.z, tile._height));

            }
            _map.Add(rowObject);
            _mapTable.Add(rowTable);
        }
    }


    /// <summary>
    /// Entry point that runs CheckRows with its default argument.
    /// </summary>
    public void moveRow()
    {
        CheckRows();
    }

    /// <summary>
    /// Recycles the front row while its first tile lies more than 4 units above the camera cube's
    /// z. Each pass moves one row to the back of the board, re-skins it for its new world, applies
    /// any finish step there, and then repeats the test on the new front row.
    /// </summary>
    public void CheckRows(int aNumberOfTimes = 0)
    {
        GameObject row = _map[0];
        float rowPosition = _map[0].transform.position.z;
        float tileinRow = row.transform.GetChild(0).position.z;
        // Example: with the cube at z -2, a front row whose tile is at z 3 passes (3 > 2) and is
        // recycled, while one at z 2 stops the recursion.
        if (tileinRow > CGameManager.Inst._camera._cube.transform.position.z + 4)
        {
            // The row object drops by _map_lenght in z, carrying its tiles, so a tile at z 3 lands
            // at z -12, one past the last row at -11; the row's x and y are set to 0.
            row.transform.position = new Vector3(0, 0, rowPosition - _map_lenght);


            // _map and _mapTable are rotated the same way so the shared index still names the same
            // row.
            _map.RemoveAt(0);
            _map.Add(row);

            CRowTable rowTable = _mapTable[0];
            rowTable._y = (int)row.transform.position.z;
            for (int i = 0; i < rowTable._tiles.Count; i++)
            {
                // Each record's z is shifted by the same amount the tiles just moved, keeping
                // GetTile and GetTileTable lookups aligned with the new positions.
                rowTable._tiles[i]._y += -_map_lenght;
            }

            _mapTable.RemoveAt(0);
            _mapTable.Add(rowTable);



            CTile tile = row.transform.GetChild(0).GetComponent<CTile>();
            // A row that was a starting line loses that flag on every tile before being re-skinned
            // for the world at its new z.
            if (tile._isStartingLine)
            {
                CTile[] storeTiles = tile.transform.parent.GetComponentsInChildren<CTile>();
                int world = CChunkManager.Inst.GetWorld(tile.transform.position.z);
                for (int i = 0; i < storeTiles.Length; i++)
                {
                    storeTiles[i]._isStartingLine = false;
                    storeTiles[i].SetType(storeTiles[i]._type, world);
                }
            }
            else
            {
                CTile[] storeTiles = tile.transform.parent.GetComponentsInChildren<CTile>();
                int world = CChunkManager.Inst.GetWorld(tile.transform.position.z);
                for (int i = 0; i < storeTiles.Length; i++)
                {
                    storeTiles[i].SetType(storeTiles[i]._type, world);
                }
            }

            // Applies the same finish staircase as Create to the recycled row, using child order i
            // in place of column j, so indices 0 and 5 get the side offset and each record's
            // height is written through the shared reference.
            if (!CGameManager.Inst._endless)
            {
                if (tile.transform.position.z == 10 - CGameManager.Inst._mapLength)
                {
                    CTile[] storeTiles = tile.transform.parent.GetComponentsInChildren<CTile>();
                    for (int i = 0; i < storeTiles.Length; i++)
                    {
                        storeTiles[i].SetAsBlackAndWhite();
                        storeTiles[i]._height = _stepHeight;

                        if (i == 0 || i == 5)
                        {
                            storeTiles[i]._height += _stepHeightSidesOffset;
                        }

                        storeTiles[i].gameObject.transform.position = new Vector3(storeTiles[i].gameObject.transform.position.x, storeTiles[i]._height, storeTiles[i].gameObject.transform.position.z);
                        CTileTable tileTable = rowTable._tiles[i];
                        tileTable._height = storeTiles[i]._height;

                    }
                }
                else if (tile.transform.position.z == 9 - CGameManager.Inst._mapLength)
                {
                    CTile[] storeTiles = tile.transform.parent.GetComponentsInChildren<CTile>();
                    for (int i = 0; i < storeTiles.Length; i++)
                    {
                        storeTiles[i].SetAsBlackAndWhite();
                        storeTiles[i]._height = _stepHeight;
                        if (i == 0 || i == 5)
                        {
                            storeTiles[i]._height += _stepHeightSidesOffset;
                        }
                        storeTiles[i].gameObject.transform.position = new Vector3(storeTiles[i].gameObject.transform.position.x, storeTiles[i]._height, storeTiles[i].gameObject.transform.position.z);
                        CTileTable tileTable = rowTable._tiles[i];
                        tileTable._height = storeTiles[i]._height;

                    }
                }
                for (int h = 2; h < 7; h++)
                {
                    if (tile.transform.position.z == 10 - h - CGameManager.Inst._mapLength)
                    {
                        CTile[] storeTiles = tile.transform.parent.GetComponentsInChildren<CTile>();
                        for (int i = 0; i < storeTiles.Length; i++)
                        {
                            storeTiles[i].SetAsFinishLine(); 
                            storeTiles[i]._height = _stepHeight * h;
                            if (i == 0 || i == 5)
                            {
                                storeTiles[i]._height += _stepHeightSidesOffset;
                            }
                            storeTiles[i].gameObject.transform.position = new Vector3(storeTiles[i].gameObject.transform.position.x, storeTiles[i]._height, storeTiles[i].gameObject.transform.position.z);
                            CTileTable tileTable = rowTable._tiles[i];
                            tileTable._height = storeTiles[i]._height;
                        }
                    }
                }

                for (int h = 7; h < 19; h++)
                {
                    if (tile.transform.position.z == 10 - h - CGameManager.Inst._mapLength)
                    {
                        CTile[] storeTiles = tile.transform.parent.GetComponentsInChildren<CTile>();
                        for (int i = 0; i < storeTiles.Length; i++)
                        {
                            storeTiles[i].SetAsFinishLine();
                            storeTiles[i]._height = _stepHeight * 7;
                            if (i == 0 || i == 5)
                            {
                                storeTiles[i]._height += _stepHeightSidesOffset;
                            }
                            storeTiles[i].gameObject.transform.position = new Vector3(storeTiles[i].gameObject.transform.position.x, storeTiles[i]._height, storeTiles[i].gameObject.transform.position.z);
                            CTileTable tileTable = rowTable._tiles[i];
                            tileTable._height = storeTiles[i]._height;
                        }
                    }
                }

            }



            // The recursion continues only while the distance test holds, so one call can recycle
            // several rows after a large camera move.
            CheckRows(aNumberOfTimes++);


        }
    }

    /// <summary>
    /// Only stores the sizes. Create, CreateMenu, CheckRows and OutOfBounds read these fields when
    /// they run, so call this before building.
    /// </summary>
    public void SetDimensions(int lenght, int width, int startingPositionY)
    {
        _map_lenght = lenght;
        _map_width = width;
        _map_start = startingPositionY;
    }

    /// <summary>
    /// Only x is tested and y is ignored; with width 6, any x from 0 to 5 inclusive is inside,
    /// while -0.1 or 5.5 is out.
    /// </summary>
    public bool OutOfBounds(float x, float y)
    {
        if (x < 0)
        {
            return true;
        }
        else if (x > _map_width - 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Scans every record and keeps the last match rather than the first. It then indexes the row's
    /// CTile children by the matching slot, which relies on child order matching record order and
    /// on every tile in the row being active, since GetComponentsInChildren skips inactive objects
    /// by default. It returns null when nothing matches.
    /// </summary>
    public CTile GetTile(int aTileX, int aTileY)
    {
        // A value of -1 marks not found; indices are held as floats and cast back when used.
        float mapListIndex = -1;
        float mapTileIndex = -1;
        for (int i = 0; i < _mapTable.Count; i++)
        {
            List<CTileTable> row = _mapTable[i]._tiles;
            for (int j = 0; j < row.Count; j++)
            {
                if (row[j]._x == aTileX && row[j]._y == aTileY)
                {
                    mapListIndex = i;
                    mapTileIndex = j;

                }
            }
        }
        if (mapListIndex != -1 && mapTileIndex != -1)
        {
            CTile[] tiles = _map[(int)mapListIndex].GetComponentsInChildren<CTile>();
            return tiles[(int)mapTileIndex];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the stored record for the first match, so changing its _height edits the table. On a
    /// miss it returns a fresh detached record with all zeros, which callers can only tell from a
    /// real tile at (0,0) with height 0 by reference.
    /// </summary>
    public CTileTable GetTileTable(int aTileX, int aTileY)
    {
        CTileTable tileTable = new CTileTable(0, 0, 0);
        for (int i = 0; i < _mapTable.Count; i++)
        {
            List<CTileTable> row = _mapTable[i]._tiles;
            for (int j = 0; j < row.Count; j++)
            {
                if (row[j]._x == aTileX && row[j]._y == aTileY)
                {
                    tileTable = row[j];
                    return tileTable;


                }
            }
        }
        return tileTable;
    }

    /// <summary>
    /// Moves rows from the back to the front until the front reaches zPosition. The row count is
    /// the truncated gap, so with the front tile at z 3 and zPosition 5.7, two rows move.
    /// </summary>
    public void CheckForTiles(float zPosition)
    {
        GameObject row = _map[0];
        float tileinRow = row.transform.GetChild(0).position.z;

        Debug.Log("fist tile is at " + tileinRow + " position is " + zPosition);
        if (zPosition > tileinRow)
        {
            Debug.Log("must move tiles to front of level");
            int rowsNeeded = (int)(zPosition - tileinRow);
            for (int i = 0; i < rowsNeeded; i++)
            {
                GameObject rowObject = _map[_map.Count - 1];

                // The row object takes the front row object's z, and each tile is then placed
                // directly one unit past the current front tile, so each pass extends the board by
                // one unit in positive z.
                rowObject.transform.position = new Vector3(0, 0, _map[0].transform.position.z);
                float newPositionZ = _map[0].GetComponentInChildren<CTile>().gameObject.transform.position.z;
                CTile[] storeTiles = rowObject.GetComponentsInChildren<CTile>(); ;
                for (int j = 0; j < storeTiles.Length; j++)
                {

                    Vector3 tilePosition = storeTiles[j].transform.position;
                    tilePosition.z = newPositionZ + 1;
                    storeTiles[j].transform.position = tilePosition;
                }
                _map.RemoveAt(_map.Count - 1);
                _map.Insert(0, rowObject);

                CRowTable rowTable = _mapTable[_mapTable.Count - 1];
                rowTable._y = (int)rowObject.transform.position.z;
                for (int k = 0; k < rowTable._tiles.Count; k++)
                {
                    // Subtracting a negative adds _map_lenght to each record's z, the opposite of
                    // the shift in CheckRows.
                    rowTable._tiles[k]._y -= -_map_lenght;
                }

                // _map is back to its full size after the remove and insert, so this index is
                // still the last entry of _mapTable.
                _mapTable.RemoveAt(_map.Count - 1);
                _mapTable.Insert(0, rowTable);

                row = _map[0];
                tileinRow = row.transform.GetChild(0).position.z;
                Debug.Log(tileinRow + " must transform to carpet");
                // The new front row becomes a starting line once its tile z reaches 11 or more;
                // for example, z 11 does and z 10 is only re-skinned for its world.
                if (tileinRow >= 11)
                {
                    CTile[] rowTiles = row.GetComponentsInChildren<CTile>();
                    int world = CChunkManager.Inst.GetWorld(tileinRow);
                    for (int j = 0; j < rowTiles.Length; j++)
                    {
                        rowTiles[j].SetAsStartingLine();
                        rowTiles[j].SetType(rowTiles[j]._type, world);
                    }
                }
                else
                {
                    CTile[] rowTiles = row.GetComponentsInChildren<CTile>();
                    int world = CChunkManager.Inst.GetWorld(tileinRow);
                    for (int j = 0; j < rowTiles.Length; j++)
                    {
                        rowTiles[j].SetType(rowTiles[j]._type, world);
                    }
                }
            }


        }

    }
    #endregion
}
