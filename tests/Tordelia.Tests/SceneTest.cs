using System;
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

        protected static void Frames(int count, float deltaTime = 0.1f)
        {
            for (int i = 0; i < count; i++)
            {
                StandIn.Frame(deltaTime);
            }
        }
    }
}
