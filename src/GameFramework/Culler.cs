/*
 * Divides space into a grid of cubic cells, each 2 × maxVolumeExtent wide, and keeps one
 * CullingVolume octree per occupied cell, created when an element first lands in it. AddElement
 * files a cullable into the cells touched by its bounds' corners, and RemoveElement withdraws it
 * from all volumes. Each pass the caller runs Begin, which resets every volume, then Execute,
 * which tests every volume against each camera's frustum. Volumes report visibility changes back
 * through OnVisibilityChanged, which keeps a per-cullable counter in _managedObjects and sets
 * ICullable.Culled from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework._culling;

namespace GameFramework
{
    public class Culler : IDisposable
    {
        private bool _cullingStarted;
        /// <summary>
        /// Maps each cullable to a running count that OnVisibilityChanged adjusts; AddElement
        /// starts it at 0.
        /// </summary>
        private Dictionary<ICullable, int> _managedObjects;
        /// <summary>
        /// One volume per cell key; entries are only added, never removed, until Dispose.
        /// </summary>
        private Dictionary<CellKey, CullingVolume> _cullingVolumes;
        /// <summary>
        /// Half the edge length of a grid cell; also the extent given to every CellKey.
        /// </summary>
        private float _maxVolumeExtent;
        /// <summary>
        /// Octree depth handed to each new CullingVolume.
        /// </summary>
        private int _maxIteration;

        public Culler(float maxVolumeExtent, int maxIteration)
        {
            _maxVolumeExtent = maxVolumeExtent;
            _maxIteration = maxIteration;
            _cullingVolumes = new Dictionary<CellKey, CullingVolume>();
            _managedObjects = new Dictionary<ICullable, int>();
        }

        public void Dispose()
        {
            _managedObjects.Clear();
            foreach (CullingVolume volume in _cullingVolumes.Values)
            {
                volume.Dispose();
            }

            _cullingVolumes.Clear();
        }

        /// <summary>
        /// Must run before Execute in each pass: it marks every volume visible and clears its
        /// seen-this-pass flag, so Execute starts from a reset state.
        /// </summary>
        public void Begin()
        {
            _cullingStarted = true;
            using (var enumerator = _cullingVolumes.Values.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Begin();
                }
            }
        }

        /// <summary>
        /// Each camera's frustum is tested against every volume in turn; because a volume remembers
        /// being seen, one seen by any camera in the pass stays visible even if a later camera
        /// misses it.
        /// </summary>
        public void Execute(IEnumerable<Camera> activeCameras)
        {
            var cameraEnumerator = activeCameras.GetEnumerator();
            try
            {
                while (cameraEnumerator.MoveNext())
                {
                    var current = cameraEnumerator.Current;
                    var frustum = GeometryUtility.CalculateFrustumPlanes(current);
                    using (var volumeEnumerator = _cullingVolumes.Values.GetEnumerator())
                    {
                        while (volumeEnumerator.MoveNext())
                        {
                            volumeEnumerator.Current.UpdateVisibility(frustum);
                        }
                    }
                }
            }
            finally
            {
                cameraEnumerator.Dispose();
            }
        }

        public void AddElement(ICullable cullable, Bounds bounds)
        {
            // Keys are computed before the insert; Dictionary.Add on the next line throws if the
            // cullable is already managed, so an object must go through RemoveElement before it
            // can be added again.
            var overlappingCellKeys = GetOverlappingCellKeys(bounds);
            _managedObjects.Add(cullable, 0);
            using (var enumerator = overlappingCellKeys.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    CullingVolume volume;
                    var current = enumerator.Current;
                    if (!_cullingVolumes.TryGetValue(current, out volume))
                    {
                        // Volumes are created lazily, only for cells some element has touched.
                        volume = CreateCullingVolume(current);
                        _cullingVolumes.Add(current, volume);
                    }

                    // The whole bounds go to every overlapped volume; each volume keeps the object
                    // only in the parts of its octree the bounds intersect.
                    volume.AddElement(cullable, bounds);
                }
            }
        }

        /// <summary>
        /// Removes a cullable passed to AddElement from the volumes and from _managedObjects, so it
        /// may be added again.
        /// </summary>
        public void RemoveElement(ICullable cullable)
        {
            _managedObjects.Remove(cullable);
            using (var enumerator = _cullingVolumes.Values.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    // Every volume is asked, since the cells an element was filed in are not
                    // recorded.
                    enumerator.Current.RemoveElement(cullable);
                }
            }
        }

        private CullingVolume CreateCullingVolume(CellKey key)
        {
            // Cell k along an axis spans (d·(k−1), d·k] for positive k and [d·k, d·(k+1)) for
            // negative k; there is no cell 0. With extent 5, d = 10: cell 2 centers at 20 − 5 = 15
            // and covers 10 to 20, cell −1 centers at −10 + 5 = −5 and covers −10 to 0.
            var d = 2f*_maxVolumeExtent;
            var center = new Vector3(d*key.CellX - Mathf.Sign(key.CellX)*_maxVolumeExtent,
                d*key.CellY - Mathf.Sign(key.CellY)*_maxVolumeExtent,
                d*key.CellZ - Mathf.Sign(key.CellZ)*_maxVolumeExtent);
            var size = new Vector3(d, d, d);
            var volume = new CullingVolume(center, size, _maxIteration, OnVisibilityChanged);
            return volume;
        }

        private IEnumerable<CellKey> GetOverlappingCellKeys(Bounds bounds)
        {
            var hashSet = new HashSet<CellKey>();
            // The eight corners of the bounds come from flipping the extent signs by index 0..7;
            // the HashSet drops repeats, so an object inside one cell yields a single key.
            for (var i = 0; i < 8; i++)
            {
                var position = bounds.center + bounds.extents.NegateComponentsSign(i);
                var key = new CellKey(position, _maxVolumeExtent);
                hashSet.Add(key);
            }

            return hashSet;
        }

        private void OnVisibilityChanged(IList<object> objects, bool culled)
        {
            // Each culled report adds 1 and each visible report subtracts 1, then Culled is set
            // from the sign. Traced for an object held directly by a single volume: start 0; Begin
            // reports visible, count −1, Culled false; the volume falls outside the frustum, count
            // 0, Culled true; the next Begin brings it back to −1.
            var countChange = culled ? 1 : -1;
            for (var i = 0; i < objects.Count; i++)
            {
                // The cast and lookup assume each object a volume holds came through AddElement; a
                // key missing from _managedObjects throws KeyNotFoundException.
                var cullable = (ICullable) objects[i];
                var count = _managedObjects[cullable] + countChange;
                _managedObjects[cullable] = count;
                if (count >= 0)
                {
                    cullable.Culled = true;
                }
                else
                {
                    cullable.Culled = false;
                }
            }
        }

        /// <summary>
        /// Identifies a grid cell by a signed integer index per axis.
        /// </summary>
        private struct CellKey
        {
            public readonly int CellX;
            public readonly int CellY;
            public readonly int CellZ;
            private readonly int _hash;

            /// <summary>
            /// Each coordinate is first pushed at least 0.001 away from zero, keeping the sign
            /// Mathf.Sign gives (it treats 0 as positive), then rounded away from zero: ceiling for
            /// positive, floor for negative. With extent 5: x = 12 gives ceil(1.2) = 2, x = 0
            /// becomes 0.001 and gives 1, x = −3 gives floor(−0.3) = −1.
            /// </summary>
            public CellKey(Vector3 position, float extent)
            {
                var d = 2f*extent;
                if (Mathf.Abs(position.x) < 0.001f)
                {
                    position.x = Mathf.Sign(position.x)*0.001f;
                }

                if (Mathf.Abs(position.y) < 0.001f)
                {
                    position.y = Mathf.Sign(position.y)*0.001f;
                }

                if (Mathf.Abs(position.z) < 0.001f)
                {
                    position.z = Mathf.Sign(position.z)*0.001f;
                }

                if (position.x >= 0f)
                {
                    CellX = Mathf.CeilToInt(position.x/d);
                }
                else
                {
                    CellX = Mathf.FloorToInt(position.x/d);
                }

                if (position.y >= 0f)
                {
                    CellY = Mathf.CeilToInt(position.y/d);
                }
                else
                {
                    CellY = Mathf.FloorToInt(position.y/d);
                }

                if (position.z >= 0f)
                {
                    CellZ = Mathf.CeilToInt(position.z/d);
                }
                else
                {
                    CellZ = Mathf.FloorToInt(position.z/d);
                }

                // The hash is taken from the concatenated digits, so keys such as (1,23,4) and
                // (12,3,4) share one; the dictionary still tells them apart through the struct's
                // default field-by-field Equals.
                _hash = string.Concat(CellX.ToString(), CellY.ToString(), CellZ.ToString()).GetHashCode();
            }

            public override int GetHashCode()
            {
                return _hash;
            }
        }
    }
}
