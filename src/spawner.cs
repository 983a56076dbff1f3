/*
 * Spawns and manages the obstacles the player's sphere runs through, keeping up to 100 live
 * objects in parallel slot arrays (objects, objectMoveX, objectMoveDirection, objectHealth,
 * objectScore) that share one index handed out by getFreeObjectID. While movements.GameStarted is
 * true, Update picks a pattern about once a second, from the objectSpawns sequence or as a random
 * color gate, and instantiates it ahead of the sphere's z. In the same frame it slides or spins
 * slotted objects, awards a point when any passes behind the sphere, frees objects left behind,
 * collects health pickups and applies a pending ball color change. When the game is stopped and
 * movements.destroyObjects is set, it empties every slot and, if no health is left, resets
 * progression.
 */
using System;
using UnityEngine;

public class spawner : MonoBehaviour
{
    
    public Transform sphere;
    public GameObject obj;
    public GameObject health;
    /// <summary>
    /// Slot table of spawned objects; a null entry is free, and the per-slot arrays below are read
    /// and written at the same index.
    /// </summary>
    GameObject[] objects;
    public GameObject ballObj;

    /// <summary>
    /// -1 keeps the slot's object still; any larger value enables the slide or spin step in Update
    /// and is added to each frame's slide distance.
    /// </summary>
    float[] objectMoveX;
    /// <summary>
    /// 0 slides toward x = -2, 1 slides toward x = 2, and 2 spins in place; it is flipped between 0
    /// and 1 at each edge.
    /// </summary>
    int[] objectMoveDirection;

    /// <summary>
    /// Seconds left until the next spawn check; reset to 1 after each check.
    /// </summary>
    float spawnWait;
    /// <summary>
    /// Z base for new rows, copied from the sphere at each spawn; 0 means unset and is replaced by
    /// the sphere's z on the next running frame.
    /// </summary>
    float lastPos;
    /// <summary>
    /// 0 row of four lanes, 1 sliding block, 2 color gate, 3 spinning bar, -1 nothing; it keeps its
    /// old value when no branch reassigns it.
    /// </summary>
    int spawnWhat;
    /// <summary>
    /// Alternates 0 and 1 between sliding blocks, so consecutive ones start on opposite sides.
    /// </summary>
    int lastMoveDirection;
    /// <summary>
    /// Farthest row offset ahead of lastPos; 15 at start and grown by 5 at score milestones.
    /// </summary>
    float maxExtendPos;

    /// <summary>
    /// Set at score 10; until then no color gate is spawned.
    /// </summary>
    bool spawnChangeColor;
    /// <summary>
    /// Sphere z at which a pending color change fires; -1 means none is pending.
    /// </summary>
    float changeColorZ;
    int changeColorID;
    /// <summary>
    /// Cooldown in seconds after a color change, during which the gate branch falls back to the
    /// pattern.
    /// </summary>
    float nextChangeColor;

    /// <summary>
    /// Marks slots holding a health pickup, which is collected by distance rather than by
    /// collision.
    /// </summary>
    bool[] objectHealth;
    /// <summary>
    /// Seconds until a pickup may spawn; clamped to -1 once it runs out so the spawn check sees it
    /// as elapsed.
    /// </summary>
    float healthCreateWait;
    /// <summary>
    /// Pickups collected since the last reset; at 3 no more are spawned.
    /// </summary>
    int playerHealths;

    public movements Movements;
    /// <summary>
    /// Upper bound of the random extra slide speed; score * 0.0015, so 0.15 from score 100 on.
    /// </summary>
    float moveXSpeed;
    public Audio AudioScript;
    /// <summary>
    /// True once the slot's object has counted for a point, or preset to true for objects that must
    /// never count.
    /// </summary>
    bool[] objectScore;


    /// <summary>
    /// Lane slot that held the ball's color in the previous row; -1 before the first row.
    /// </summary>
    int theColorIDlast = -1;

    /// <summary>
    /// Static so other classes can read the sequence and position without a spawner reference.
    /// </summary>
    public static int[] objectSpawns;
    public static int spawnOffset;
    /// <summary>
    /// Shared spin direction for every spinning bar (0 or 1), flipped each time a pattern is
    /// picked, so all bars reverse together.
    /// </summary>
    int objectRotation;

    bool spawnerStarted;

    float distPos;

    float lastObjectZ;

    // Start is called before the first frame update
    void Start()
    {
        spawnWait = 1f;

        objectRotation = 0;
        healthCreateWait = 60;

        // Fixed capacity of 100; all per-slot arrays must keep this length because every loop
        // bounds them by objects.Length.
        objects = new GameObject[100];
        objectMoveX = new float[100];
        objectMoveDirection = new int[100];

        objectHealth = new bool[100];
        objectScore = new bool[100];

        // Pattern codes read in a cycle from spawnOffset; only 0, 1 and 3 appear, so color gates
        // come only from the random branch in Update.
        objectSpawns = new int[] { 0, 1, 0, 1, 3, 0, 1, 0, 0, 0, 3, 1, 1, 0, 0, 1, 3, 0, 1, 0, 1, 0, 3, 1, 1, 1, 0, 0, 3, 1, 0, 1, 0, 3, 0, 0, 0, 1, 1, 1, 0, 0, 3, 1, 0, 1, 0, 1, 1, 3, 1, 0, 0, 0, 3, 1, 0, 1, 0, 3, 0, 0, 1, 1, 3, 0, 1, 1, 1, 0, 0 };

        for (int i = 0; i < objects.Length; i++)
        {
            objects[i] = null;
            objectMoveX[i] = -1f;
            objectMoveDirection[i] = -1;

            objectHealth[i] = false;
            objectScore[i] = false;
        }



        // Integer Range excludes the upper bound, so the random start is always a valid index.
        spawnOffset = UnityEngine.Random.Range(0, objectSpawns.Length);

        // The first rows are placed relative to where the sphere starts.
        lastPos = sphere.position.z + 5;
        lastObjectZ = sphere.position.z + 5;

        maxExtendPos = 15;

        spawnChangeColor = false;
        changeColorZ = -1f;
        nextChangeColor = -1f;
        playerHealths = 0;

        moveXSpeed = 0;
        distPos = 0;
    }

    // Update is called once per frame
    void Update()
    {

        //STOP
        if (!movements.GameStarted)
        {
            //DELETE OBJECTS
            if (movements.destroyObjects)
            {

                // Proceeds once the explosion wait has run out, or at once while the player still
                // has health left.
                if(movements.WaitExplosion <= 0f || movements.WaitExplosion > 0f && movements.healths >= 1)
                {

                    int removedObs = 0;
                    for (int i = 0; i < objects.Length; i++)
                    {
                        if (objects[i] != null)
                        {
                            UnityEngine.Object.Destroy(objects[i]);
                            objects[i] = null;

                            objectMoveX[i] = -1f;
                            objectMoveDirection[i] = -1;

                            objectHealth[i] = false;
                            objectScore[i] = false;

                            removedObs++;
                        }
                    }

                    GameObject[] boxes = GameObject.FindGameObjectsWithTag("Obstacles");
                    // Starts at index 1, so one object with the tag is kept; the spawn check below
                    // expects exactly one such object.
                    for (int i = 1; i < boxes.Length; i++)
                    {
                            Destroy(boxes[i]);
                    }

                    Debug.Log(removedObs);




                    // Cleared so the removal runs only once per request.
                    movements.destroyObjects = false;

                    // Progression is reset only when no health remains; otherwise the run resumes
                    // with its current settings.
                    if (movements.healths <= 0)
                    {
                        spawnWait = 2f;
                        lastPos = 0f;
                        theColorIDlast = -1;

                        spawnChangeColor = false;
                        changeColorZ = -1f;
                        nextChangeColor = -1f;
                        playerHealths = 0;

                        moveXSpeed = 0;
                        distPos = 0;
                    }

                    healthCreateWait = 60;

                }
                
            }



            // While stopped nothing is spawned, moved, scored or collected.
            return;
        }


        // A new run starts with rows at offsets 10 and 15 only.
        if(movements.playerScore == 0)
        {
            maxExtendPos = 15;
        }



        GameObject[] obstacles = GameObject.FindGameObjectsWithTag("Obstacles");
        // Covers the reset to 0 in the clear block above, so the next rows start from the sphere's
        // current z.
        if (lastPos == 0f) lastPos = sphere.position.z;



        spawnWait -= Time.deltaTime;



        if (spawnWait <= 0f)
        {
            spawnWait = 1f;

            // New patterns are added only when exactly one object carries the tag and the tutorial
            // step is -1 or 4.
            if (obstacles.Length == 1 && Audio.TutorialStep == -1 || obstacles.Length == 1 && Audio.TutorialStep == 4)
            {
                // Integer Range gives 0 to 16: 0 to 12 (13 of 17 cases) advance the sequence, 13
                // to 16 go to the color-gate choice.
                int rand = UnityEngine.Random.Range(0, 17);

                if(rand >= 0 && rand <= 12)
                {
                    spawnOffset++;
                    // Wraps the sequence so spawnOffset stays a valid index.
                    if (spawnOffset >= objectSpawns.Length) spawnOffset = 0;
                    spawnWhat = objectSpawns[spawnOffset];
                }

                //CHANGE COLORS
                if (spawnChangeColor && rand >= 13 && rand <= 17 && nextChangeColor <= 0f)
                {
                    // A gate is chosen only when gates are enabled and the cooldown has run out.
                    spawnWhat = 2;
                }
                else if (!spawnChangeColor && rand >= 13 && rand <= 17 || nextChangeColor > 0f && rand >= 13 && rand <= 17)
                {
                    spawnOffset++;
                    if (spawnOffset >= objectSpawns.Length) spawnOffset = 0;
                    spawnWhat = objectSpawns[spawnOffset];
                }

                lastPos = sphere.position.z;

                bool noCreateHealth = true;
                // A pickup needs score above 10, an elapsed wait, fewer than 3 health and fewer
                // than 3 pickups collected; at most one is then placed per tick.
                if (movements.playerScore > 10 && healthCreateWait <= 0 && movements.healths < 3 && playerHealths < 3)
                {
                    noCreateHealth = false;
                }

                // Spinning bars are turned into a lane row below score 10.
                if (spawnWhat == 3 && movements.playerScore < 10) spawnWhat = 0;

                // Tutorial step 4 gets a single lane row and a 5-second gap.
                if (Audio.TutorialStep == 4)
                {
                    spawnWhat = 0;
                    spawnWait = 5f;
                }

                if (Audio.infoTextTime > 0f)
                {
                    // While info text is shown nothing is spawned, though lastPos was still
                    // updated.
                    spawnWhat = -1;
                }


                // Row spacing shrinks with score and is floored at 4, e.g. score 10 gives 4.5, and
                // score 20 or more gives 4.
                float distBetwenRow = 5 - 0.05f * movements.playerScore;

                if (distBetwenRow < 4f) distBetwenRow = 4f;




                //TYPE 0 - 2 LINES
                if (spawnWhat == 0)
                {
                    // Row offsets from lastPos, e.g. with maxExtendPos 15 and spacing 4.5 rows go
                    // at 10 and 14.5.
                    for (float i = 10; i <= maxExtendPos; i+= distBetwenRow)
                    {

                        float randColorsPos = UnityEngine.Random.RandomRange(0f, 24f);
                        int[] spawnOrder = new int[4];
                        // Four consecutive color indices starting at the ball's color, wrapping
                        // after 5; ball color 4 gives [4, 5, 0, 1].
                        int r = ball.lastBallColor;

                        for (int k = 0; k < 4; k++)
                        {
                            spawnOrder[k] = r;
                            r++;
                            if (r >= 6) r = 0;
                        }

                        int moveIDofColor = 0;
                        // Runs only when the previous row recorded slot 0, since moveIDofColor
                        // starts at 0; it then swaps the ball's color from slot 0 into slot 3, 2
                        // or 1 by randColorsPos, e.g. 5 with [4, 5, 0, 1] gives [0, 5, 4, 1]. If
                        // randColorsPos falls between the ranges, such as 6.5, nothing matches,
                        // the loop stops at its 100-pass cap and the color stays in slot 0.
                        for (int o = 0; moveIDofColor == this.theColorIDlast && this.theColorIDlast != -1 && o < 100; o++)
                        {
                            if (randColorsPos >= 0 && randColorsPos < 3)
                            {
                                moveIDofColor = 3;

                                int store = spawnOrder[0];
                                spawnOrder[0] = spawnOrder[moveIDofColor];
                                spawnOrder[moveIDofColor] = store;
                            }

                            if (randColorsPos >= 3 && randColorsPos <= 6 || randColorsPos >= 13 && randColorsPos <= 16)
                            {
                                moveIDofColor = 2;

                                int store = spawnOrder[0];
                                spawnOrder[0] = spawnOrder[moveIDofColor];
                                spawnOrder[moveIDofColor] = store;
                            }


                            if (randColorsPos >= 7 && randColorsPos <= 9 || randColorsPos >= 17 && randColorsPos <= 20)
                            {
                                moveIDofColor = 1;

                                int store = spawnOrder[0];
                                spawnOrder[0] = spawnOrder[moveIDofColor];
                                spawnOrder[moveIDofColor] = store;
                            }

                            if (randColorsPos >= 10 && randColorsPos <= 12 || randColorsPos >= 21 && randColorsPos < 24)
                            {
                                moveIDofColor = 3;

                                int store = spawnOrder[0];
                                spawnOrder[0] = spawnOrder[moveIDofColor];
                                spawnOrder[moveIDofColor] = store;
                            }

                        }

                        // Remembered so the next row can move the ball's color lane if this one
                        // left it in slot 0.
                        theColorIDlast = moveIDofColor;

                        int colorCounter = 0;
                        // Lanes at x = -3, -1, 1 and 3, colored in spawnOrder order through
                        // colorCounter.
                        for (float k = -3;k <= 3; k += 2f)
                        {


                            int id = this.getFreeObjectID();
                            // With every slot taken the block is dropped.
                            if (id == -1) continue;

                            objectMoveX[id] = -1f;
                            objectMoveDirection[id] = -1;




                            objects[id] = Instantiate(obj, new Vector3(k, 0f, lastPos + i), obj.transform.rotation);

                            if (spawnOrder[colorCounter] == 0) objects[id].GetComponent<Renderer>().material.color = colors.colorOrange;
                            if (spawnOrder[colorCounter] == 1) objects[id].GetComponent<Renderer>().material.color = colors.colorBlue;
                            if (spawnOrder[colorCounter] == 2) objects[id].GetComponent<Renderer>().material.color = colors.colorYellow;
                            if (spawnOrder[colorCounter] == 3) objects[id].GetComponent<Renderer>().material.color = colors.colorViolet;
                            if (spawnOrder[colorCounter] == 4) objects[id].GetComponent<Renderer>().material.color = colors.colorPink;
                            if (spawnOrder[colorCounter] == 5) objects[id].GetComponent<Renderer>().material.color = colors.colorGreen;

                            
                            // Only the block matching the ball's color is a trigger that the
                            // sphere passes through; the others are solid.
                            if(spawnOrder[colorCounter] == ball.lastBallColor)
                            {
                                objects[id].GetComponent<BoxCollider>().isTrigger = true;
                            }
                            else
                            {
                                objects[id].GetComponent<BoxCollider>().isTrigger = false;
                            }

                            objects[id].name = "ObjectCol";
                            
                            colorCounter++;

                            objectHealth[id] = false;
                            objectScore[id] = false;

                            if (colorCounter >= 4) r = 0;

                            if (!noCreateHealth)
                            {
                                
                                

                                if ((spawnOrder[colorCounter] != ball.lastBallColor))
                                {
                                    id = this.getFreeObjectID();
                                    if (id == -1) continue;

                                    // Prevents a second pickup in this tick.
                                    noCreateHealth = true;

                                    // Centered at x = 0, 1.2 units before the row, tinted with the
                                    // ball's color.
                                    objects[id] = Instantiate(health, new Vector3(0f, 0f, lastPos + i - 1.2f), health.transform.rotation);
                                    objects[id].GetComponent<Renderer>().material.color = ball.BallColor;
                                    objects[id].name = "ObjectHealth";

                                    objectMoveX[id] = -1f;
                                    objectMoveDirection[id] = -1;

                                    objectHealth[id] = true;
                                    healthCreateWait = 10f;
                                }
                            }
                        }


                        if(Audio.TutorialStep == 4)
                        {
                            // Tutorial step 4 stops after the first row.
                            break;
                        }

                    }
                }



                //TYPE 1 - FAST
                if (spawnWhat == 1)
                {
                    for (float i = 10; i <= maxExtendPos; i+= distBetwenRow)
                    {


                        //COLOR SELECT
                        int randColor = ball.lastBallColor;
                        // Draws up to 100 times from 0 to 4 until the color differs from the
                        // ball's.
                        for (int r = 0; randColor == ball.lastBallColor && r < 100; randColor = UnityEngine.Random.Range(0, 5), r++) ;



                        int id = this.getFreeObjectID();
                        if (id == -1) continue;
                        


                        // If every draw matched, the next color index is used, wrapping 5 to 0.
                        if (randColor == ball.lastBallColor)
                        {
                            randColor++;
                            if (randColor > 5) randColor = 0;
                        }

                        float posX;
                        // Direction 0 starts at x = 2 and slides left, direction 1 starts at x =
                        // -2 and slides right.
                        posX = lastMoveDirection == 0 ? 2 : -2;




                        //SPAWN BALL
                        objects[id] = Instantiate(obj, new Vector3(posX, 0f, lastPos + i), obj.transform.rotation);

                        if (randColor == 0) objects[id].GetComponent<Renderer>().material.color = colors.colorOrange;
                        if (randColor == 1) objects[id].GetComponent<Renderer>().material.color = colors.colorBlue;
                        if (randColor == 2) objects[id].GetComponent<Renderer>().material.color = colors.colorYellow;
                        if (randColor == 3) objects[id].GetComponent<Renderer>().material.color = colors.colorViolet;
                        if (randColor == 4) objects[id].GetComponent<Renderer>().material.color = colors.colorPink;
                        if (randColor == 5) objects[id].GetComponent<Renderer>().material.color = colors.colorGreen;

                        objects[id].GetComponent<BoxCollider>().isTrigger = false;
                        // Widened by 1.5 so the block covers more of the track as it slides.
                        objects[id].transform.localScale += new Vector3(1.5f, 0, 0);
                        objects[id].name = "ObjectCol";
                        

                        // Extra slide speed between 0 and moveXSpeed; at score 0 the bound is 0,
                        // so the block slides at base speed only.
                        float spawnRand = UnityEngine.Random.Range(0f, this.moveXSpeed);

                        objectMoveX[id] = spawnRand;
                        objectHealth[id] = false;
                        objectScore[id] = false;


                        int moveDirection = lastMoveDirection;
                        objectMoveDirection[id] = moveDirection;


                        lastMoveDirection++;
                        if (lastMoveDirection > 1) lastMoveDirection = 0;



                        //SPAWN HEALTH
                        if (!noCreateHealth)
                        {
                            if ((randColor != ball.lastBallColor))
                            {

                                id = getFreeObjectID();
                                if (id == -1) continue;

                                noCreateHealth = true;

                                objects[id] = Instantiate(health, new Vector3(0f, 0f, lastPos + (i - 1.2f)), health.transform.rotation);
                                objects[id].GetComponent<Renderer>().material.color = ball.BallColor;
                                objects[id].name = "ObjectHealth";

                                objectMoveX[id] = spawnRand;
                                objectMoveDirection[id] = moveDirection;

                                objectHealth[id] = true;
                                // Preset so the pickup never counts as a passed obstacle.
                                objectScore[id] = true;
                                healthCreateWait = 10f;
                            }
                        }



                    }
                }



                //CHANGE COLOR
                if (spawnWhat == 2)
                {
                    // The gate gives the next color index, e.g. ball color 5 gives 0.
                    int randColor = ball.lastBallColor + 1;
                    if (randColor > 5) randColor = 0;

                    int id = this.getFreeObjectID();

                    if (id != -1)
                    {
                        objects[id] = Instantiate(obj, new Vector3(0f, 0f, lastPos + 10), obj.transform.rotation);

                        // Widened by 7 to span the track; as a trigger it is passed through, not
                        // hit.
                        objects[id].transform.localScale += new Vector3(7f, 0, 0);
                        objects[id].GetComponent<BoxCollider>().isTrigger = true;

                        objectMoveX[id] = -1f;
                        objectMoveDirection[id] = -1;

                        // The change fires when the sphere passes 10.5 ahead of its current z,
                        // just behind the gate placed 10 ahead.
                        changeColorZ = sphere.position.z + 10f + 0.5f;

                        objects[id].name = "ObjectColor";

                        if (randColor == 0) objects[id].GetComponent<Renderer>().material.color = colors.colorOrange;
                        if (randColor == 1) objects[id].GetComponent<Renderer>().material.color = colors.colorBlue;
                        if (randColor == 2) objects[id].GetComponent<Renderer>().material.color = colors.colorYellow;
                        if (randColor == 3) objects[id].GetComponent<Renderer>().material.color = colors.colorViolet;
                        if (randColor == 4) objects[id].GetComponent<Renderer>().material.color = colors.colorPink;
                        if (randColor == 5) objects[id].GetComponent<Renderer>().material.color = colors.colorGreen;


                        changeColorID = randColor;

                        objectHealth[id] = false;
                        // Preset so passing the gate gives no point.
                        objectScore[id] = true;
                    }
                }


                //SPIN FAST OBSTACLE
                if (spawnWhat == 3)
                {
                    int randColor = ball.lastBallColor;
                    for (int r = 0; randColor == ball.lastBallColor && r < 100; randColor = UnityEngine.Random.Range(0, 5), r++) ;



                    // Runs once at x = 0.
                    for (float i = 0; i <= 0; i += 2.5f)
                    {


                        int id = this.getFreeObjectID();
                        if (id == -1) break;


                        objects[id] = Instantiate(obj, new Vector3(i, 0f, lastPos + 10f + (i != 0f ? 3f : 0f)), obj.transform.rotation);

                        objects[id].transform.localScale += new Vector3(7f, 0, 0.25f);
                        objects[id].GetComponent<BoxCollider>().isTrigger = false;

                        // Any value above -1 enables the movement step, and direction 2 selects
                        // spinning.
                        objectMoveX[id] = 1f;
                        objectMoveDirection[id] = 2;

                        objects[id].name = "ObjectCol";

                        if (randColor == 0) objects[id].GetComponent<Renderer>().material.color = colors.colorOrange;
                        if (randColor == 1) objects[id].GetComponent<Renderer>().material.color = colors.colorBlue;
                        if (randColor == 2) objects[id].GetComponent<Renderer>().material.color = colors.colorYellow;
                        if (randColor == 3) objects[id].GetComponent<Renderer>().material.color = colors.colorViolet;
                        if (randColor == 4) objects[id].GetComponent<Renderer>().material.color = colors.colorPink;
                        if (randColor == 5) objects[id].GetComponent<Renderer>().material.color = colors.colorGreen;

                        changeColorID = randColor;

                        objectHealth[id] = false;
                        objectScore[id] = false;

                    }
                }


                // Flips the shared spin direction on every pattern pick.
                if (objectRotation == 1)
                {
                    objectRotation = 0;
                }
                else if (objectRotation == 0)
                {
                    objectRotation = 1;
                }
            }
                    

        }



        if(healthCreateWait > 0f)
        {
            healthCreateWait -= Time.deltaTime;

            if(healthCreateWait <= 0f)
            {
                // Clamped so the countdown stops and the spawn check sees it as elapsed.
                healthCreateWait = -1;
            }
        }



        if(nextChangeColor > 0f)
        {
            nextChangeColor -= Time.deltaTime;
        }



        // Passing several objects in one frame still gives a single point.
        bool givePoints = false;

        for (int i = 0; i < objects.Length; i++)
        {
            if (objects[i] != null)
            {
                //MOVE X || ROTATE
                if (objectMoveX[i] > -1f)
                {
                    if (objectMoveDirection[i] == 0)
                    {
                        if (objects[i].transform.position.x > -2f)
                        {

                            // Per-frame step is zSpeed * 0.25 plus objectMoveX, e.g. zSpeed 0.2
                            // and objectMoveX 0.03 give 0.08; it is not scaled by deltaTime.
                            objects[i].transform.position -= new Vector3(movements.zSpeed * 0.05f * 10f - movements.zSpeed * 0.05f * 10f / 2 + objectMoveX[i], 0f, 0f);
                        }
                        else
                        {
                            // At the edge the direction reverses, and the next branch moves the
                            // object back in the same frame.
                            objectMoveDirection[i] = 1;
                        }
                    }

                    if (objectMoveDirection[i] == 1)
                    {
                        if (objects[i].transform.position.x < 2f)
                        {

                            objects[i].transform.position += new Vector3(movements.zSpeed * 0.05f * 10f - movements.zSpeed * 0.05f * 10f / 2 +  objectMoveX[i], 0f, 0f);
                        }
                        else
                        {
                            objectMoveDirection[i] = 0;
                        }
                    }

                    if (objectMoveDirection[i] == 2)
                    {
                        // Turns 2 degrees per frame about the world up axis, in the shared
                        // direction.
                        if(objectRotation == 0)
                            objects[i].transform.Rotate(Vector3.up * 2, Space.World);
                        else
                            objects[i].transform.Rotate(Vector3.up * -2, Space.World);
                    }


                }




                //SCORE ADD
                if (objects[i] != null)
                {
                    // An object counts as passed once the sphere is more than 0.1 beyond it, and
                    // only once per object.
                    if (sphere.position.z - objects[i].transform.position.z > 0.1f)
                    {
                        if (!objectScore[i])
                        {
                            objectScore[i] = true;

                            givePoints = true;
                        }
                    }
                }


                //OBJECT REMOVE
                if (sphere.position.z - objects[i].transform.position.z > 3f)
                {
                    Destroy(objects[i]);
                    objects[i] = null;
                }


                //HEALTH ADD
                if (objectHealth[i])
                {
                    if(objects[i] != null)
                    {
                        float dist = Vector3.Distance(objects[i].transform.position, sphere.position);
                        // Pickup radius of 1 unit around the sphere's center.
                        if (dist < 1f)
                        {
                            // Restarts the long wait so the next pickup comes at least 60 seconds
                            // later.
                            healthCreateWait = 60f;
                            playerHealths++;

                            Destroy(objects[i]);
                            objectHealth[i] = false;
                            objects[i] = null;

                            Movements.HealthUpdate();
                        }
                    }
                }
            }
        }




        //CHECK CHANGE COLOR
        if (changeColorZ != -1f)
        {

            // Fires once the sphere reaches the recorded z, then clears it to -1 so it runs only
            // once.
            if (sphere.position.z - changeColorZ >= 0f)
            {
                // 10-second cooldown before another gate can be rolled.
                this.nextChangeColor = 10;
                changeColorZ = -1;

                // Future lane rows match this index to pick which block is a trigger.
                ball.lastBallColor = changeColorID;


                if (changeColorID == 0)
                {
                    ballObj.GetComponent<Renderer>().material.color = colors.colorOrange;
                    ball.BallColor = colors.colorOrange;
                }
                if (changeColorID == 1)
                {
                    ballObj.GetComponent<Renderer>().material.color = colors.colorBlue;
                    ball.BallColor = colors.colorBlue;
                }
                if (changeColorID == 2)
                {
                    ballObj.GetComponent<Renderer>().material.color = colors.colorYellow;
                    ball.BallColor = colors.colorYellow;
                }
                if (changeColorID == 3)
                {
                    ballObj.GetComponent<Renderer>().material.color = colors.colorViolet;
                    ball.BallColor = colors.colorViolet;
                }
                if (changeColorID == 4)
                {
                    ballObj.GetComponent<Renderer>().material.color = colors.colorPink;
                    ball.BallColor = colors.colorPink;
                }
                if (changeColorID == 5)
                {
                    ballObj.GetComponent<Renderer>().material.color = colors.colorGreen;
                    ball.BallColor = colors.colorGreen;
                }



                AudioScript.SendAudio("color");
            }
        }




        //GIVE PLAYER POINTS
        if (givePoints)
        {
            movements.playerScore++;


            // Each milestone adds another row: maxExtendPos goes 15, 20 at score 5, and up to 45
            // after score 240.
            if (movements.playerScore == 5 || movements.playerScore == 15 || movements.playerScore == 30
                || movements.playerScore == 60 || movements.playerScore == 120 || movements.playerScore == 240)
            {

                maxExtendPos += 5;
            }


            if(movements.playerScore == 10)
            {
                spawnChangeColor = true;
            }


            // Slide speed bound grows 0.0015 per point and stops rising after score 100.
            if(movements.playerScore <= 100)
            {
                moveXSpeed = movements.playerScore * 0.0015f;
            }
        }


    }



    /// <summary>
    /// Returns the first null slot by a linear scan, or -1 when all 100 are in use; callers then
    /// skip that spawn.
    /// </summary>
    int getFreeObjectID()
    {
        
        for (int i = 0; i < objects.Length; i++)
        {
            if (objects[i] == null) return i;
        }
        

        return -1;
    }
}
