/*
 * Applies a material loaded by name through AssetManager to a MeshRenderer, putting a placeholder
 * material from Resources on the renderer until the load finishes. The static entry points add a
 * MaterialLoader component to the target object and run the load coroutine there, then hand the
 * result, or null on error, to the caller's callback.
 */
using S8DebugNameSpace;
using S8LogLevels = S8Debug.LoggerNameSpace.S8LogLevels;

using System;
using System.Collections;

using UnityEngine;

namespace Belsavel.Core
{
    public class MaterialLoader : MonoBehaviour
    {
        /// <summary>
        /// Loaded from Resources on first need and then shared by every call.
        /// </summary>
        private static Material _defaultClearMaterial;

        public static void LoadMaterialOnObjectWithRenderer(GameObject onObject, string materialName, MeshRenderer meshRenderer, Action<Material> callback = null)
        {
            if (meshRenderer == null)
            {
                return;
            }
        
            if (onObject == null)
            {
                return;
            }
        
            if (meshRenderer.material == null)
            {
                if (_defaultClearMaterial == null)
                {
                    _defaultClearMaterial = Resources.Load("default_material") as Material;
                }
            
                meshRenderer.material = _defaultClearMaterial;
            }
    
            // The loaded material replaces the placeholder only when it is non-null; the caller's
            // callback is invoked either way, with null on failure.
            LoadMaterialOnObject(onObject, materialName, 
                (Material material) => 
                {
                    if (material != null)
                    {
                        meshRenderer.material = material;
                    }
    
                    if (callback != null)
                    {
                        callback(material);
                    }
                });
        }
    
        public static void LoadMaterialOnObject(GameObject onObject, string materialName, Action<Material> callback)
        {
            // The coroutine runs on the target object, so it stops if that object is deactivated
            // or destroyed before the load completes.
            MaterialLoader loader = onObject.GetOrAddComponent<MaterialLoader>();
            loader.LoadMaterial(materialName, callback);
        }
    
        private void LoadMaterial(string materialName, Action<Material> callback)
        {
            StartCoroutine(LoadMaterialAsync(materialName, callback));
        }
    
        private IEnumerator LoadMaterialAsync(string materialName, Action<Material> callback)
        {
            // The .mat extension is appended here, so materialName is given without it.
            AssetLoadRequest request = AssetManager.Instance.LoadAsset(materialName + ".mat", true);
            yield return StartCoroutine(request);
    
            Material material = null;
    
            // A non-empty Error leaves material null even if the request holds an asset.
            if (string.IsNullOrEmpty(request.Error))
            {
                material = request.Asset<Material>();
            }
    
            if (callback != null)
            {
                callback(material);
            }
        }
    }
}
