using Tordelia.Framework.Audio;
using Tordelia.Framework.Data;
using Tordelia.Framework.Animation;
using Tordelia.Framework.Gameplay;
using Tordelia.Framework.Generic;
using Tordelia.Framework.Rendering;
using UnityEngine;
using Xunit;

namespace Tordelia.Tests
{
    public class GameplayTests : SceneTest
    {
        [Fact]
        public void CollectableAddsItsScoreOnceToABodyWithAScore()
        {
            GameObject coin = Make(1, 0, 0, typeof(BoxCollider), typeof(Tordelia_Collectable));
            coin.GetComponent<BoxCollider>().isTrigger = true;
            coin.GetComponent<Tordelia_Collectable>().properties.score = 10;
            int collected = 0;
            coin.GetComponent<Tordelia_Collectable>().events.OnCollected.AddListener(() => collected++);
            coin.SetActive(true);
            GameObject player = Make(0, 0, 0, typeof(BoxCollider), typeof(Rigidbody), typeof(Tordelia_ScoreComponent));
            player.GetComponent<Rigidbody>().velocity = new Vector3(5, 0, 0);
            player.SetActive(true);
            GameObject stone = Make(0, 0, 0, typeof(BoxCollider), typeof(Rigidbody));
            stone.GetComponent<Rigidbody>().velocity = new Vector3(5, 0, 0);
            stone.SetActive(true);

            Frames(4);

            Assert.Equal(10, player.GetComponent<Tordelia_ScoreComponent>().properties.score);
            Assert.Equal(1, collected);
        }

        [Fact]
        public void DestroyBlockHidesEmitsTurnsOffAndIsGoneFiveSecondsLater()
        {
            GameObject block = Make(0, 0, 0, typeof(BoxCollider), typeof(Tordelia_MeshRendererDriverComponent),
                typeof(Tordelia_ParticleSystemDriverComponent), typeof(Tordelia_DestructableBlock));
            Tordelia_DestructableBlock destructable = block.GetComponent<Tordelia_DestructableBlock>();
            destructable.component.mesh = block.GetComponent<Tordelia_MeshRendererDriverComponent>();
            block.SetActive(true);

            destructable.DestroyBlock();

            Assert.False(block.GetComponent<MeshRenderer>().enabled);
            Assert.True(block.GetComponent<ParticleSystem>().isPlaying);
            Assert.False(block.GetComponent<BoxCollider>().enabled);
            Frames(9, 0.5f);
            Assert.True(block);
            Frames(1, 0.5f);
            Assert.False(block);
        }

        [Fact]
        public void ChangeLayerFadesAndRemovesALayerAboveThePlayerAndKeepsOneBelow()
        {
            GameObject player = Make(0, 0, 0);
            player.SetActive(true);
            GameObject manager = Make(0, 0, 0, typeof(Tordelia_MapLayerManager), typeof(Tordelia_MapLayerChangeComponent));
            manager.GetComponent<Tordelia_MapLayerManager>().component.playerTransform = player.transform;
            GameObject above = Layer(manager, 5), below = Layer(manager, -3);
            manager.SetActive(true);

            manager.GetComponent<Tordelia_MapLayerChangeComponent>().ChangeLayer();
            Frames(12);

            Assert.True(above.GetComponentInChildren<Animator>().GetBool("FADE_OUT"));
            Assert.False(below.GetComponentInChildren<Animator>().GetBool("FADE_OUT"));
            Assert.True(above);
            Frames(1);
            Assert.False(above);
            Assert.True(below);
        }

        static GameObject Layer(GameObject manager, float height)
        {
            GameObject layer = Make(0, height, 0, typeof(Tordelia_MapLayer));
            layer.transform.parent = manager.transform;
            GameObject tiles = Make(0, height, 0, typeof(Tordelia_AnimationDriverComponent));
            tiles.transform.parent = layer.transform;
            tiles.SetActive(true);
            layer.SetActive(true);
            return layer;
        }

        [Fact]
        public void ConductorBeatsBarsAndQuartersOfPlayedTime()
        {
            Tordelia_MusicData track = ScriptableObject.CreateInstance<Tordelia_MusicData>();
            track.properties.track = AudioClip.Create("track", 44100 * 10, 1, 44100, false);
            GameObject obj = Make(0, 0, 0, typeof(Tordelia_ConductorComponent));
            Tordelia_ConductorComponent conductor = obj.GetComponent<Tordelia_ConductorComponent>();
            conductor.properties.playlist = new[] { track };
            conductor.component.audioSource = obj.GetComponent<AudioSource>();
            int bars = 0, quarters = 0;
            conductor.events.OnBeat_Bar.AddListener(() => bars++);
            conductor.events.OnBeat_Quarter.AddListener(() => quarters++);
            obj.SetActive(true);

            Frames(16, 0.25f);

            Assert.Equal(2, bars);
            Assert.Equal(8, quarters);
        }
    }
}
