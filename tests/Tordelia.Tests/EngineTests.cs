using System.Collections.Generic;
using Tordelia.Engine;
using Tordelia.Extensions;
using Tordelia.Framework.Scene;
using Tordelia.Framework.UI.Menu;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tordelia.Tests
{
    public class EngineTests : SceneTest
    {
        [Fact]
        public void MonoBehaviourRaisesItsEventsInTheEnginesOrder()
        {
            GameObject obj = Make(0, 0, 0, typeof(Tordelia_MonoBehaviour));
            Tordelia_MonoBehaviour.MonoEvents events = obj.GetComponent<Tordelia_MonoBehaviour>().monoEvents;
            List<string> raised = new List<string>();
            events.OnAwake.AddListener(() => raised.Add("Awake"));
            events.OnInit.AddListener(() => raised.Add("Init"));
            events.OnStart.AddListener(() => raised.Add("Start"));
            events.OnFixedUpdate.AddListener(() => raised.Add("FixedUpdate"));
            events.OnUpdate.AddListener(() => raised.Add("Update"));
            events.OnLateUpdate.AddListener(() => raised.Add("LateUpdate"));
            events.OnDestroy.AddListener(() => raised.Add("Destroy"));
            obj.SetActive(true);

            Frames(1);
            // Destroy is not immediate. The next frame still runs FixedUpdate, Update and
            // LateUpdate before OnDestroy fires at its end.
            Object.Destroy(obj);
            Frames(1);

            // Init is expected between Awake and Start, and each of the two frames adds one
            // FixedUpdate, Update and LateUpdate.
            Assert.Equal(new[] { "Awake", "Init", "Start", "FixedUpdate", "Update", "LateUpdate", "FixedUpdate", "Update", "LateUpdate", "Destroy" }, raised);
        }

        [Fact]
        public void SceneAndMenuHandlersChangeTheActiveSceneWithinTheBuild()
        {
            // With three scenes in the build, the valid indices are 0 to 2.
            SceneManager.sceneCountInBuildSettings = 3;
            GameObject obj = Make(0, 0, 0, typeof(Tordelia_SceneHandler), typeof(Tordelia_Menu_ApplicationHandler));
            obj.SetActive(true);
            Tordelia_SceneHandler scenes = obj.GetComponent<Tordelia_SceneHandler>();
            Tordelia_Menu_ApplicationHandler menu = obj.GetComponent<Tordelia_Menu_ApplicationHandler>();

            scenes.LoadScene(1);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            scenes.LoadSceneAsync(2);
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
            // ResetScene is expected to leave the active index at 2, the scene that was already
            // active.
            scenes.ResetScene();
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
            // PlayGame is expected to clamp out-of-range indices: -4 gives 0 and 9 gives 2, the
            // last scene.
            menu.PlayGame(-4);
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            menu.PlayGame(9);
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
            // LoadScene(0) followed by LoadScene(9) is expected to end on 2, so the scene handler
            // clamps 9 rather than having it rejected by SceneManager.
            scenes.LoadScene(0);
            scenes.LoadScene(9);
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);

            // quitRequested is checked false here first, so the later assertion shows that
            // QuitGame alone sets it.
            menu.LoadURL("https://tordelia.invalid/help");
            Assert.False(StandIn.quitRequested);
            menu.QuitGame();
            Assert.Equal(new[] { "https://tordelia.invalid/help" }, StandIn.openedURLs);
            Assert.True(StandIn.quitRequested);
        }

        [Fact]
        public void ExplosionForceFallsOffWithDistanceAlongAUnitDirection()
        {
            GameObject obj = Make(2, 0, 0, typeof(Rigidbody2D));
            obj.SetActive(true);
            Rigidbody2D body = obj.GetComponent<Rigidbody2D>();

            // The body sits 2 units from the origin, halfway across a radius of 4. The expected
            // velocity of 5 along +x fits a linear fall-off, 10 × (1 − 2/4), along a unit
            // direction with a mass of 1.
            body.AddExplosionForce(10f, new Vector2(0f, 0f), 4f, 0f, ForceMode2D.Impulse);

            Assert.Equal(5f, body.velocity.x, 4);
            Assert.Equal(0f, body.velocity.y, 4);
        }
    }
}
