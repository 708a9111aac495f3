using System;
using System.Collections.Generic;
using Tordelia.Framework.Gameplay;
using Tordelia.Framework.Generic;
using Tordelia.Framework.Input;
using Tordelia.Framework.Locomotion;
using Tordelia.Framework.Physics;
using Tordelia.Framework.Rendering;
using UnityEngine;

namespace Tordelia.Example
{
    /// <summary>
    /// Does the host's part on the engine stand-in: builds one scene as a scene file would (each
    /// object inactive while its fields are set, then activated), feeds the player's commands in as
    /// input and runs the frames. The grid lies in X-Z with Y up.
    /// </summary>
    public static class Program
    {
        const float FRAME = 1f / 60f;
        const int COIN_LAYER = 8;

        /// <summary>
        /// Only the top blocks at y = 0 go here, never the boxes under them, so BlocksStanding
        /// counts at most 9.
        /// </summary>
        static readonly List<GameObject> floor = new List<GameObject>();

        public static void Main()
        {
            GameObject player = BuildScene();

            string line;
            // Stops at end of input or on a line that trims to q.
            while ((line = Console.ReadLine()) != null && line.Trim() != "q")
            {
                string axis;
                float value;
                switch (line.Trim())
                {
                    case "w": axis = "Vertical"; value = 1f; break;
                    case "s": axis = "Vertical"; value = -1f; break;
                    case "a": axis = "Horizontal"; value = -1f; break;
                    case "d": axis = "Horizontal"; value = 1f; break;
                    case "f": axis = "Fire"; value = 1f; break;
                    // Any other line, a blank one included, prints the commands and runs no
                    // frames.
                    default: PrintCommands(); continue;
                }
                // The command is held for one frame, then the scene runs for one second.
                StandIn.SetAxis(axis, value);
                StandIn.Frame(FRAME);
                // Setting the axis back to 0 right after the first frame makes each command a
                // single one-frame press rather than a held key.
                StandIn.SetAxis(axis, 0f);
                // Sixty more frames of 1/60 s make the second, so one command covers 61 frames in
                // all.
                for (int i = 0; i < 60; i++)
                {
                    StandIn.Frame(FRAME);
                }
                Console.WriteLine("position " + player.transform.position + ", score " + player.GetComponent<Tordelia_ScoreComponent>().properties.score + ", blocks standing " + BlocksStanding());
            }
        }

        static GameObject BuildScene()
        {
            // Starts one unit above the floor row, over the centre block at (0, 0, 0).
            GameObject player = Inactive("Player", new Vector3(0f, 1f, 0f));
            player.tag = "Player";
            player.AddComponent<BoxCollider>();
            player.AddComponent<Rigidbody>();
            Tordelia_InputComponent input = player.AddComponent<Tordelia_InputComponent>();
            Tordelia_RaycastComponent raycaster = player.AddComponent<Tordelia_RaycastComponent>();
            // Mask 1 << 0 = 1 selects layer 0 only, where the blocks and boxes stay; the coin's
            // layer 8 would need bit 256, so casts pass it by.
            raycaster.properties.castLayers = 1 << 0;
            raycaster.properties.castRadius = 0.25f;
            raycaster.properties.castRange = 1f;
            player.AddComponent<Tordelia_MovementComponent_TopDown>().controller.locomotion.useFlipYZ = true;
            player.AddComponent<Tordelia_BlockDestructorComponent>().component.input = input;
            player.AddComponent<Tordelia_ScoreComponent>();

            // x and z each run -1, 0, 1, giving a 3 by 3 grid of nine blocks at y = 0, each over a
            // plain box at y = -1.
            for (int x = -1; x <= 1; x++)
            {
                for (int z = -1; z <= 1; z++)
                {
                    GameObject block = Inactive("Block", new Vector3(x, 0f, z));
                    block.AddComponent<BoxCollider>();
                    Tordelia_MeshRendererDriverComponent mesh = block.AddComponent<Tordelia_MeshRendererDriverComponent>();
                    block.AddComponent<Tordelia_ParticleSystemDriverComponent>();
                    block.AddComponent<Tordelia_Destroyer>();
                    block.AddComponent<Tordelia_DestructableBlock>().component.mesh = mesh;
                    floor.Add(block);

                    GameObject under = Inactive("Box", new Vector3(x, -1f, z));
                    under.AddComponent<BoxCollider>();
                    // Activation comes only after every component and field is in place, so the
                    // block's components awaken with the mesh link already set.
                    block.SetActive(true);
                    under.SetActive(true);
                }
            }

            GameObject coin = Inactive("Coin", new Vector3(1f, 1f, 0f));
            coin.layer = COIN_LAYER;
            coin.AddComponent<BoxCollider>().isTrigger = true;
            coin.AddComponent<Rigidbody>();
            coin.AddComponent<Tordelia_Collectable>().properties.score = 10;
            coin.SetActive(true);

            // The player goes live last, once every block and the coin it can touch already exist.
            player.SetActive(true);
            return player;
        }

        static GameObject Inactive(string name, Vector3 position)
        {
            GameObject obj = new GameObject(name);
            obj.SetActive(false);
            obj.transform.position = position;
            return obj;
        }

        static int BlocksStanding()
        {
            int standing = 0;
            foreach (GameObject block in floor)
            {
                // A block counts as standing while it still exists and its MeshRenderer is shown;
                // a destroyed block reads false through the object's bool conversion.
                if (block && block.GetComponent<MeshRenderer>().enabled)
                {
                    standing++;
                }
            }
            return standing;
        }

        static void PrintCommands()
        {
            Console.WriteLine("Commands, one a line: w, a, s, d step; f digs; q quits.");
        }
    }
}
