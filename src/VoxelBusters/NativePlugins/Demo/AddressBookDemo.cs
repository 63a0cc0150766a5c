/*
 * Address book demo built on the disabled-feature demo base. It holds layout sizes, a cap of 50
 * contacts to render, and arrays for contact data and pictures, plus a scroll view.
 */
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class AddressBookDemo : NPDisabledFeatureDemo
	{
		#region Constants

		private 	float						m_eachColumnWidth;
		private		float						m_eachRowHeight		= 150f;

		#endregion

		#region Fields

		private		int							m_maxContactsToRender	= 50;
		private		AddressBookContact[]		m_contactsInfo;
		private		Texture[]					m_contactPictures;
		private 	GUIScrollView				m_contactsScrollView;

		#endregion
	}
}
