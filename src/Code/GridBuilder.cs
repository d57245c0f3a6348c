using System.Collections.Generic;
using UnityEngine;

public class GridBuilder : MonoBehaviour
{
    public Tileblock hexTile;
    public int floorWidth;
    public int floorHeight;
    public CharInteraction player;
    Transform floorParent;
    List<Tileblock> floorTiles;
    bool floorDropActive;
    public float floorDropInterval;
    public int dropTilesPerInterval;
    float floorDropTime;

    // Start is called before the first frame update
    void Start()
    {

        createFloor();
        Invoke("SpawnPlayer",5f);
    }

    void SpawnPlayer()
    {
        Vector3 spawnPos = new Vector3(4f,3f,1f);
        Instantiate(player,spawnPos,Quaternion.identity);
    }

    // Create a floor consisting of hexagonal tile elements
    void createFloor()
    {
        // Create and setup a new game object, where all tile blocks will reside for cleaner hierarchy
        floorParent = new GameObject("floorTiles").GetComponent<Transform>();

        // Create new list where all tile blocks will be stored
        floorTiles = new List<Tileblock>();

        // Base location where the grid will start
        Vector3 spawnPos = Vector3.zero;
        spawnPos.z=-0.5F;
        spawnPos.y = 5f;
        Vector3 tilePos = spawnPos;

        // Orientation of the floor tiles (on the X axis) - fixed value necessary for the horizontal hex floor
        Vector3 tileRot = new Vector3(-90, 0, 0);
        // Shortening the name of the tiles with and height for more convenient use in for loops
        float tWidth = hexTile.hexWidth;
        float tHeight = hexTile.hexHeight;

        // Spawn a grid horizontal rows, where each has NX tiles across the Z axis
        for(int rows = 0; rows < floorWidth; rows++)
        {
            // For every NX tiles in ROWS across the Z axis, spawn the tile and add it to the list
            for (int column = 0; column < floorHeight; column++) {
           
                Tileblock t = spawnTile(tilePos,Quaternion.Euler(tileRot),floorParent);
                t.myRigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                // After spawning, immediately add the tile to the list
                floorTiles.Add(t);
                // Move the next instantiated tile along the Z axis with X units offset
                tilePos.z += tWidth;
            }

            // Reset the tile z position back to base spawn location to create a new row
            tilePos = spawnPos;
            // Apply offset to the new row on the X axis, where for subsequent use of 'Rows' index the tiles will have
            // the Z axis progressively moved
            tilePos.x+=(tHeight-tWidth*Mathf.Tan(60))*(rows+1);
            // There are always 6 vertexes on a hexagonal tile, to create a gridlike pattern, every other row must be
            // moved along the Z axis with WIDTH of the tile / 2 as an offset, as every other edge turns right on a hexagonal tile
            if((rows+1)%2==1)
                tilePos.z+=tWidth/2;

            
        }
       DropFloorTiles(true);
    }

    Tileblock spawnTile(Vector3 tPos, Quaternion tRot, Transform tParent)
    {
        // Instantiate a new tile at the pratice floor
        Tileblock tile = Instantiate(hexTile,tPos,tRot,tParent);
        tile.Init();

        // Return the newly spawned tile for accurate tracking
        return tile;
    }

    List<int> fInd;
    void DropFloorTiles(bool activate = false)
    {
        if(activate)
        {
            fInd = new List<int>();
            for(int i=0; i < floorTiles.Count; i++)
            {
                fInd.Add(i);
            }

            print("active drop");
            floorDropTime = 0;
            floorDropActive = true;
        }
        else
        {
            floorDropTime+=Time.deltaTime;
            if(floorDropTime>=floorDropInterval)
            {
                for(int x=0; x<dropTilesPerInterval;x++)
                {
                    // Random index on indices of tiles not yet dropped
                    int rndIndOfInd = Random.Range(0,fInd.Count);

                    // Enable gravity on the floor tile with previously chosen random index from list of indices
                    floorTiles[fInd[rndIndOfInd]].myRigidbody.isKinematic = false;

                    // Remove this particular dropped tile from the indices remaining for next dropping
                    fInd.RemoveAt(rndIndOfInd);

                    // On drop making 0, dropping is done and dropping functionality is disabled
                    if(fInd.Count<=0)
                    {
                        floorDropActive=false;
                        break;
                    }

                    floorDropTime = 0;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(floorDropActive)
        {
            DropFloorTiles();
        }
    }
}
