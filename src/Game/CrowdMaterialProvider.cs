/*
 * Builds a weighted list of crowd materials for each gender from a template material found by tag,
 * then hands out random picks from those lists. Each variant is a copy of the template with its
 * texture shifted horizontally to show a different slice. The constructor fills both lists and
 * PickRandomMaterial chooses by weight. Dispose destroys the copies it created and drops the
 * lists, after which picking no longer works.
 */
using System;
using GameFramework;
using UnityEngine;

namespace Game
{
    public class CrowdMaterialProvider : IDisposable
    {
        public CrowdMaterialProvider(CrowdConstants constants)
        {
            _materials = new WeightedList<Material>[2]; // 2 - number of genders
            GameObject obj = GameObject.FindGameObjectWithTag("CrowdMaleMaterial");
            CreateMaterials(Gender.Male, obj, constants);
            obj = GameObject.FindGameObjectWithTag("CrowdFemaleMaterial");
            CreateMaterials(Gender.Female, obj, constants);
        }

        public void Dispose()
        {
            // Starts at index 1 because index 0 is the template material taken from the scene,
            // which this class did not create; only the copies are destroyed.
            for (int gender = _materials.Length, g = 0; g < gender; g++)
            {
                for (int i = 1; i < _materials[g].Count; i++)
                {
                    if (Application.isEditor)
                    {
                        UnityEngine.Object.DestroyImmediate(_materials[g][i]);
                    }
                    else
                    {
                        UnityEngine.Object.Destroy(_materials[g][i]);    
                    }
                }
            }

            _materials = null;
        }

        public Material PickRandomMaterial(Gender gender)
        {
            return _materials[(int)gender].PickRandom();
        }

        #region private
        private WeightedList<Material>[] _materials;

        private void CreateMaterials(Gender gender, GameObject materialObj, CrowdConstants constants)
        {
            WeightedList<Material> wlMaterials = new WeightedList<Material>();
            // The list is stored even when the tag or MaterialRef is missing, so each gender's
            // slot is set but may be empty.
            _materials[(int)gender] = wlMaterials;
            if (materialObj != null)
            {
                MaterialRef materialRef = materialObj.GetComponent<MaterialRef>();
                if (materialRef != null)
                {
                    wlMaterials.Add(materialRef.Material, constants.OtherColorWeight);
                    int count = constants.MaterialDivision;
                    // Female materials use four divisions regardless of MaterialDivision.
                    if (gender == Gender.Female)
                    {
                        count = 4;
                    }
                    // Variant i shifts U by i/count. For example, with count 4 the offsets are
                    // 0.25, 0.5 and 0.75, and the unshifted template is slice 0. Indices below
                    // LocalColorStartIndex take OtherColorWeight and the rest take
                    // LocalColorWeight.
                    for (int i = 1; i < count; i++)
                    {
                        float weight = i < constants.LocalColorStartIndex ? constants.OtherColorWeight : constants.LocalColorWeight;
                        float offsetU = (float)i / count;

                        Material material = new Material(materialRef.Material);
                        material.mainTextureOffset = new Vector2(offsetU, 0);
                        wlMaterials.Add(material, weight);
                    }
                }
            }
        }
        #endregion
    }
}
