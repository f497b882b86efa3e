using UnityEngine;
using System;

namespace I2.Loc
{
	// IResourceManager interface that must be implemented by external AssetBundle plugins
	// The external system needs to call RegisterResourceManager_Bundles in order to receive calls from this interface
	// I2Languages then calls LoadFromBundle any time it needs to load an asset of some kind that might come from a bundle
	// The asset name is expected to be: bundleName/assetName
    public interface IResourceManager_Bundles
	{
        UnityEngine.Object LoadFromBundle(string path, Type assetType 
#if !UNITY_WEBGL
            = null
#endif 
            );           
    }
}
