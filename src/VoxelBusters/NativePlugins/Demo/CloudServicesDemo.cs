/*
 * Cloud services demo that adds nothing to the disabled-feature demo base.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VoxelBusters.NativePlugins.Demo
{
	public class CloudServicesDemo : NPDisabledFeatureDemo
	{}
}
