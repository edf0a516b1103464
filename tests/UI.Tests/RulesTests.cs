/*
 * These tests work on static state shared across the run: the message bus, the registrar's
 * completion event and objects in the scene. Each one cleans up what it adds, by clearing the bus,
 * removing its handler or calling Player.Unload in a finally block, so a failed assertion does not
 * leak into later tests.
 */
using System;
using System.Collections.Generic;
using BaseComponents;
using BaseComponents.Container;
using BaseComponents.Observer;
using BaseComponents.SceneBuilder.Loaders;
using Cameras.Strategy;
using UnityEngine;
using Xunit;

namespace UI.Tests
{
    /// <summary>
    /// The rules the jobs rest on: message routing, loader registration, the side view's ring of
    /// camera places and the view changes' moves.
    /// </summary>
    public class RulesTests
    {
        private class Base
        {
        }

        private class Derived : Base
        {
        }

        [Fact]
        public void MessagesReachOnlyListenersOfTheirExactType()
        {
            var received = new List<string>();
            Action<Base> onBase = _ => received.Add("base");
            Action<Derived> onDerived = _ => received.Add("derived");
            // Published before any subscriber, this message reaches no one.
            MessageBus.Publish(new Base());
            MessageBus.Subscriber(onBase);
            // Subscribing the same handler twice makes it run twice per message: the one Base
            // publish below yields both base entries.
            MessageBus.Subscriber(onBase);
            MessageBus.Subscriber(onDerived);
            // A Derived message reaches only the Derived handler, not the Base one, so routing is
            // by exact type.
            MessageBus.Publish(new Derived());
            MessageBus.Publish(new Base());
            MessageBus.UnSubscribe(onDerived);
            MessageBus.Publish(new Derived());
            MessageBus.Clear();
            MessageBus.Publish(new Base());
            Assert.Equal(new[] { "derived", "base", "base" }, received);
        }

        [Fact]
        public void ALoaderRegistersOnceAndCountsOnce()
        {
            var loader = new GameObject("Loader", typeof(SceneObjectsLoader)).GetComponent<SceneObjectsLoader>();
            int completions = 0;
            Action counted = () => completions++;
            SceneComponentsLoadingRegistrar.OnAllDownloadCompleted += counted;
            try
            {
                SceneComponentsLoadingRegistrar.Registration(loader);
                Assert.Throws<InvalidOperationException>(() => SceneComponentsLoadingRegistrar.Registration(loader));
                // Invoking the loader's completion callback raises OnAllDownloadCompleted once and
                // clears the callback field, so the loader cannot be counted twice.
                loader.OnDownloadComplete(loader);
                Assert.Null(loader.OnDownloadComplete);
                Assert.Equal(1, completions);
            }
            finally
            {
                // The event is static, so the handler is removed even when an assertion fails.
                SceneComponentsLoadingRegistrar.OnAllDownloadCompleted -= counted;
                Player.Unload();
            }
        }

        [Fact]
        public void SideViewPlacesAreFoundByQuadrantAroundTheCentre()
        {
            var finder = new VectorFinder(3);
            var centre = new Vector3(10, 0, 20);
            // With argument 3 and centre (10, 0, 20), angle 0 keeps the centre's x and sits 10.778
            // back along z, and y takes the second argument, here 4.
            var front = finder.GetFinalVector(0, 4, centre);
            Assert.Equal((10f, -10.778f), (front.x, front.z - 20), new Near());
            Assert.Equal(4, front.y);
            var side = finder.GetFinalVector(90, 0, centre);
            Assert.Equal((7.778f + 3, 0f), (side.x - 10, side.z - 20), new Near());
            // Angles of 90 and -90 give the same x, and 360 and 450 give the same x and z.
            Assert.Equal(side.x, finder.GetFinalVector(-90, 0, centre).x);
            var last = finder.GetFinalVector(360, 0, centre);
            Assert.Equal((last.x, last.z), (finder.GetFinalVector(450, 0, centre).x, finder.GetFinalVector(450, 0, centre).z));
        }

        [Fact]
        public void ViewChangesEndOverTheirTargetFromEitherSide()
        {
            var camera = new GameObject("Camera").transform;
            var focus = new Vector3(10, 0, 20);
            try
            {
                // Each strategy starts from its own camera pitch, 29 for the top view and 80 for
                // the side view, and from the same position.
                foreach (var (strategy, pitch) in new (ICameraViewStrategy, float)[] { (new TopViewCameraViewStrategy(camera, 0), 29), (new SideViewCameraStrategy(camera, 0), 80) })
                {
                    camera.position = new Vector3(-5, 4, 40);
                    camera.eulerAngles = new Vector3(pitch, 0, 0);
                    var target = strategy.GetTargetVector(focus);
                    // Draining the enumerator with MoveNext runs the whole move at once, with no
                    // frames in between.
                    for (var steps = strategy.ChangeView(focus, 2, 0.01f); steps.MoveNext();)
                    {
                    }

                    Assert.Equal((target.x, target.z), (camera.position.x, camera.position.z), new Near());
                }
            }
            finally
            {
                Player.Unload();
            }
        }

        private class Near : IEqualityComparer<(float, float)>
        {
            /// <summary>
            /// Two tuples match when each part is within 0.05; the constant hash leaves every
            /// decision to Equals.
            /// </summary>
            public bool Equals((float, float) a, (float, float) b) => Math.Abs(a.Item1 - b.Item1) < 0.05 && Math.Abs(a.Item2 - b.Item2) < 0.05;
            public int GetHashCode((float, float) obj) => 0;
        }
    }
}
