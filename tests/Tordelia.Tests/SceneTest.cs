using System;
using Tordelia.Framework.Physics;
using UnityEngine;
using Xunit;

// The tests share the stand-in's one scene, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tordelia.Tests
{
    /// <summary>
    /// Starts each test on an empty scene and builds objects as a scene file does: inactive while
    /// components are added and fields set, then activated by the test.
    /// </summary>
    public abstract class SceneTest
    {
        protected SceneTest()
        {
            StandIn.Reset();
        }

        protected static GameObject Make(float x, float y, float z, params Type[] components)
        {
            GameObject obj = new GameObject();
            obj.SetActive(false);
            obj.transform.position = new Vector3(x, y, z);
            foreach (Type component in components)
            {
                obj.AddComponent(component);
            }
            return obj;
        }

        protected static GameObject Box(float x, float y, float z, float width = 1f, float height = 1f, float depth = 1f)
        {
            GameObject box = Make(x, y, z, typeof(BoxCollider));
            box.GetComponent<BoxCollider>().size = new Vector3(width, height, depth);
            box.SetActive(true);
            return box;
        }

        /// <summary>
        /// Sets the object's raycaster to cast a small sphere one unit against the default layer.
        /// </summary>
        protected static T Caster<T>(GameObject obj, Vector3 direction) where T : Component
        {
            Tordelia_RaycastComponent caster = obj.GetComponent<Tordelia_RaycastComponent>();
            caster.properties.castLayers = 1;
            caster.properties.castRadius = 0.25f;
            caster.properties.direction = direction;
            return obj.GetComponent<T>();
        }

        protected static void Frames(int count, float deltaTime = 0.1f)
        {
            for (int i = 0; i < count; i++)
            {
                StandIn.Frame(deltaTime);
            }
        }
    }
}
