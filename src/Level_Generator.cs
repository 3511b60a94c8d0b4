/*
 * Keeps a square of randomly chosen, randomly rotated terrain tiles around the player and recycles
 * far tiles instead of creating new ones. Update checks the player's cell about every half second,
 * queues out-of-range tiles to move to the opposite edge, and applies one queued move per 0.05 s
 * tick. The tile array is static and its objects survive scene loads, so tiles are only
 * instantiated while the array is still null.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level_Generator : MonoBehaviour {
    /// <summary>
    /// Tiles reach 6 cells each way from the player's cell, giving 13 by 13 = 169 tiles.
    /// </summary>
    private const int veiw_dist = 6;
    public Transform[] stocks;

    private Transform player;
    private static Transform[] kvads_insts;

    private List<Task> task_list = new List<Task>();
    /// <summary>
    /// Cell (x, y) sits at x * 1000 on world X and y * 1000 on world Z.
    /// </summary>
    private float kvad_size = 1000;
    private float interval = 0.5f, task_int = 0.05f;
    private int cur_x, cur_y, prev_x, prev_y;
    private float t1, tt1;

    private struct Task
    {
        private int x, y;
        private Transform kvad;
        public Task(int x_, int y_, Transform kv)
        {
            x = x_;
            y = y_;
            kvad = kv;
        }
        public int X { get { return x; } }
        public int Y { get { return y; } }
        public Transform Kvad { get { return kvad; } }
    }

    /// <summary>
    /// A tile with a pending move is not queued again, so the first destination wins.
    /// </summary>
    private void AddTask(int x_, int y_, Transform kv)
    {
        foreach (Task t in task_list)
        {
            if (t.Kvad.GetInstanceID() == kv.GetInstanceID())
                return;
        }
        task_list.Add(new Task(x_, y_, kv));
    }


	void Start () {
        player = FindObjectOfType<Camera>().transform.root;
        UpdCurXY();
        prev_x = cur_x;
        prev_y = cur_y;
        if (kvads_insts == null)
        {
            kvads_insts = new Transform[(int)System.Math.Pow((veiw_dist * 2 + 1), 2)];
            int i = 0;
            for (int x = -veiw_dist; x <= veiw_dist; x++)
            {
                for (int y = -veiw_dist; y <= veiw_dist; y++)
                {
                    kvads_insts[i] = CreateRandomKvad(cur_x + x, cur_y - y);
                    DontDestroyOnLoad(kvads_insts[i].gameObject);
                    i++;
                }
            }
        }
        else
        {
            // Tiles already exist from an earlier scene. They are re-laid on the grid around the
            // origin with fresh rotations, in creation index order.
            int i = 0;
            for (int x = -veiw_dist; x <= veiw_dist; x++)
            {
                for (int y = -veiw_dist; y <= veiw_dist; y++)
                {
                    kvads_insts[i].position = new Vector3(x * kvad_size, 0, y * kvad_size);
                    kvads_insts[i].rotation = Quaternion.AngleAxis(90 * Random.Range(0, 4), Vector3.up);
                    i++;
                }
            }
        }
	}

    private bool UpdCurXY()
    {
        prev_x = cur_x;
        prev_y = cur_y;
        // Half a tile is added so boundaries fall midway between tile centres. The cast truncates
        // toward zero, so negative sums step down one: x = 1400 gives cell 1, and x = -600 gives
        // -0.1, truncated to 0 and stepped to -1.
        cur_x = (int)((player.position.x + kvad_size / 2) / kvad_size);
        cur_y = (int)((player.position.z + kvad_size / 2) / kvad_size);
        if (player.position.x + kvad_size / 2 < 0)
            cur_x--;
        if (player.position.z + kvad_size / 2 < 0)
            cur_y--;
        if (cur_x != prev_x || cur_y != prev_y)
            return true;
        return false;
    }

    private void GetKvad(Vector3 tp, out int x, out int y)
    {
        // No half-tile offset is needed because tile positions are exact multiples of kvad_size: x
        // = -3000 gives cell -3.
        x = (int)(tp.x/ kvad_size);
        y = (int)(tp.z/ kvad_size);
    }

    private Transform CreateRandomKvad(int x, int y)
    {
        return (Transform)Instantiate(stocks[Random.Range(0, stocks.Length)], new Vector3(x * kvad_size, 0, y * kvad_size), Quaternion.AngleAxis(90 * Random.Range(0, 4), Vector3.up));
    }

    // Update is called once per frame
    void Update()
    {
        tt1 += Time.deltaTime;
        // Work runs in ticks of at least 0.05 s, and t1 sums tick time for the range check below.
        if (tt1 > task_int)
        {
            t1 += tt1;
            tt1 = 0;
            if (task_list.Count > 0)
            {
                // Only the queue head is applied per tick, spreading tile moves over frames.
                for (int x = 0; x < kvads_insts.Length; x++)
                {
                    if (kvads_insts[x].GetInstanceID() == task_list[0].Kvad.GetInstanceID())
                    {
                        kvads_insts[x].position = new Vector3(task_list[0].X * kvad_size, 0, task_list[0].Y * kvad_size);
                        kvads_insts[x].rotation = Quaternion.AngleAxis(90 * Random.Range(0, 4), Vector3.up);
                        task_list.RemoveAt(0);
                        break;
                    }
                }
            }
        }

        // The range check waits for an empty queue, so tile positions are read only after their
        // pending moves.
        if (t1 > interval && task_list.Count==0)
        {
            t1 = 0;
            if (UpdCurXY())
            {
                print("cx=" + cur_x + "  cy=" + cur_y);
                for (int x = 0; x < kvads_insts.Length; x++)
                {
                    int cx, cy;
                    GetKvad(kvads_insts[x].position, out cx, out cy);
                    // A tile is out of range when its cell is more than 6 from the player's cell
                    // on either axis.
                    if (Mathf.Abs(cx - cur_x) > veiw_dist || Mathf.Abs(cy - cur_y) > veiw_dist)
                    {
                        print("x=" + cx + "  y=" + cy);
                        // Both axes out of range: the tile goes to the opposite corner of the
                        // grid.
                        if (cur_x - cx > veiw_dist && cur_y - cy > veiw_dist)
                            AddTask(cur_x + veiw_dist, cur_y + veiw_dist, kvads_insts[x]);
                        else if (cur_x - cx < -veiw_dist && cur_y - cy < -veiw_dist)
                            AddTask(cur_x - veiw_dist, cur_y - veiw_dist, kvads_insts[x]);
                        else if (cur_x - cx > veiw_dist && cur_y - cy < -veiw_dist)
                            AddTask(cur_x + veiw_dist, cur_y - veiw_dist, kvads_insts[x]);
                        else if (cur_x - cx < -veiw_dist && cur_y - cy > veiw_dist)
                            AddTask(cur_x - veiw_dist, cur_y + veiw_dist, kvads_insts[x]);
                        else
                        {
                            // Only one axis can be out of range here, so the tile moves to the
                            // opposite edge on that axis and keeps its other coordinate. For
                            // example, the player moving from cell 0 to 1 sends a tile at cx = -6
                            // to 7.
                            if (cur_x - cx > veiw_dist)
                                AddTask(cur_x + veiw_dist, cy, kvads_insts[x]);
                            if (cur_x - cx < -veiw_dist)
                                AddTask(cur_x - veiw_dist, cy, kvads_insts[x]);
                            if (cur_y - cy > veiw_dist)
                                AddTask(cx, cur_y + veiw_dist, kvads_insts[x]);
                            if (cur_y - cy < -veiw_dist)
                                AddTask(cx, cur_y - veiw_dist, kvads_insts[x]);
                        }
                    }
                }
            }
        }
    }
}
