/*
 * Implements one cell of the Culler as an octree: each node holds the objects too large for its
 * children, and leaf nodes hold everything that reaches them. AddElement routes an object down
 * through the children its bounds intersect, and _objectCount counts stored objects across a
 * node's subtree so empty branches are skipped. Per pass, Begin resets every node to visible, and
 * UpdateVisibility either marks a node seen and descends, or culls it. Each change of a node's
 * Culled state reports the node's own objects to the shared callback, and a cull is pushed down to
 * all descendants.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework._culling;

namespace GameFramework
{
    public class CullingVolume : IDisposable
    {
        private readonly Bounds _bounds;
        /// <summary>
        /// Squared extent length of one child; a leaf uses −0.001 so every object, even a zero-size
        /// one, is stored there.
        /// </summary>
        private float _childrenExtentsMagSquare;
        private Action<IList<object>, bool> _onVisibilityChanged;
        private List<object> _objects;
        /// <summary>
        /// Counts objects held in this node or below; a node counts an object once however many of
        /// its children took it.
        /// </summary>
        private int _objectCount;
        private IList<CullingVolume> _subVolumes;
        /// <summary>
        /// Null until the first Begin, so that first assignment always counts as a change and fires
        /// the callback.
        /// </summary>
        private bool? __culled;
        /// <summary>
        /// Set once any camera sees the node in the current pass; it keeps later cameras in that
        /// pass from culling it.
        /// </summary>
        private bool _seenThisPass;

        public CullingVolume(Vector3 center, Vector3 size, int maxIteration, Action<IList<object>, bool> onVisibilityChanged)
        {
            _objects = new List<object>();
            _onVisibilityChanged = onVisibilityChanged;
            _bounds = new Bounds(center, size);
            _objectCount = 0;
            __culled = null;
            CreateSubVolumes(maxIteration);
        }

        /// <summary>
        /// Shared by every leaf so leaves allocate no child list.
        /// </summary>
        private static readonly List<CullingVolume> _emptyList = new List<CullingVolume>(0);

        public void Dispose()
        {
            _objects.Clear();
            foreach (var volume in (IEnumerable<CullingVolume>)_subVolumes)
            {
                volume.Dispose();
            }

            _objectCount = 0;
        }

        public void Begin()
        {
            Culled = false;
            _seenThisPass = false;
            using (var enumerator = ((IEnumerable<CullingVolume>)_subVolumes).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Begin();
                }
            }
        }

        public bool Intersects(Bounds bounds)
        {
            return _bounds.Intersects(bounds);
        }

        public void UpdateVisibility(Plane[] frustum)
        {
            // Empty subtrees are neither tested nor changed.
            if (_objectCount <= 0)
            {
                return;
            }

            if (GeometryUtility.TestPlanesAABB(frustum, _bounds))
            {
                Culled = false;
                _seenThisPass = true;
                using (var enumerator = _subVolumes.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        enumerator.Current.UpdateVisibility(frustum);
                    }
                }
            }
            else if (!_seenThisPass)
            {
                // Setting true also culls every descendant through the Culled setter.
                Culled = true;
            }
        }

        public bool AddElement(object o, Bounds bounds)
        {
            var added = false;
            if (_bounds.Intersects(bounds))
            {
                // An object whose extents are at least a child's stays here; a smaller one is
                // offered to every child and lands in each it intersects. With node size 10,
                // children have extents (2.5,2.5,2.5), squared 18.75, so extents (3,3,3), squared
                // 27, stay at this node.
                if (bounds.extents.sqrMagnitude >= _childrenExtentsMagSquare)
                {
                    _objects.Add(o);
                    added = true;
                }
                else
                {
                    using (var enumerator = _subVolumes.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            added |= enumerator.Current.AddElement(o, bounds);
                        }
                    }
                }
            }

            if (added)
            {
                _objectCount++;
            }

            return added;
        }

        public bool RemoveElement(object o)
        {
            var removed = false;
            // Children are searched only when this node did not hold the object, matching
            // AddElement, which never stores an object both here and below.
            if (_objects.Remove(o))
            {
                removed = true;
            }
            else
            {
                foreach (var volume in _subVolumes)
                {
                    removed |= volume.RemoveElement(o);
                }
            }

            if (removed)
            {
                _objectCount--;
            }

            return removed;
        }

        private bool? Culled
        {
            set
            {
                // Acts only on a real change, counting null to false as one. The callback gets
                // only this node's own objects, with null read as false.
                if ((__culled.GetValueOrDefault() != value.GetValueOrDefault()) || ((__culled != null) != (value != null)))
                {
                    __culled = value;
                    _onVisibilityChanged(_objects, __culled.GetValueOrDefault( ));
                    if ((__culled.GetValueOrDefault( ) == true) && (__culled != null))
                    {
                        for (var i = 0; i < _subVolumes.Count; i++)
                        {
                            _subVolumes[i].Culled = __culled;
                        }
                    }
                }
            }
        }

        private void CreateSubVolumes(int maxIteration)
        {
            // Each level halves the size; maxIteration 3 gives the node, 8 children and 64
            // grandchildren, and 1 or less gives a leaf.
            if (maxIteration > 1)
            {
                var subVolumes = new List<CullingVolume>(8);
                maxIteration--;
                for (var i = 0; i < 8; i++)
                {
                    var childOffset = _bounds.extents/2f;
                    // Child centers sit a quarter of the node size from its center, one per sign
                    // pattern of NegateComponentsSign.
                    var center = _bounds.center + childOffset.NegateComponentsSign(i);
                    var childSize = _bounds.size/2f;
                    subVolumes.Add(new CullingVolume(center, childSize, maxIteration, _onVisibilityChanged));
                }

                _childrenExtentsMagSquare = subVolumes[0]._bounds.extents.sqrMagnitude;
                _subVolumes = subVolumes;
            }
            else
            {
                _childrenExtentsMagSquare = -0.001f;
                _subVolumes = _emptyList;
            }
        }
    }
}
