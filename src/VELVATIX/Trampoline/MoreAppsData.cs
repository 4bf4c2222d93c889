/*
 * Holds the parsed more-apps page: its colors, button image URLs and an ordered list of view
 * blocks, each carrying the fields for one of several layouts. Once the data is populated, Update
 * applies the header and background colors to their renderers every frame.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VELVATIX.Trampoline
{
	public class MoreAppsData : MonoBehaviour
	{
		public bool hasFinishedPopulatingData;
		public bool hasFinishedGeneratingView;
		public bool hasFinishedPopulatingMoreAppsButtonTexture;

		public Color headerColor;
		public Color backgroundColor;
		public Color panelTitleColor;

		public GameObject headerObject;
		public GameObject backgroundObject;

		public string moreAppsButtonImageURL;
		public string moreAppsButtonBadgeURL;
		public MoreAppsButton moreAppsButton;

		public List<MoreAppsViewBlock> viewBlocks;

		private void Update()
		{
			if(hasFinishedPopulatingData)
			{
				// sharedMaterial changes the material asset itself, so every renderer that shares
				// it takes the color too.
				headerObject.GetComponent<Renderer>().sharedMaterial.color = headerColor;
				backgroundObject.GetComponent<Renderer>().sharedMaterial.color = backgroundColor;
			}
		}
	}

	/// <summary>
	/// One section of the page; only the field group matching type is filled by JSONToData, and the
	/// others keep their defaults.
	/// </summary>
	[System.Serializable]
	public class MoreAppsViewBlock
	{
		public enum Type
		{
			None,
			LargeFeature,
			SplitFeature,
			PanelSingleRow,
			PanelPreferTwoRows,
			PanelLargeIcons
		}

		public Type type;
		/// <summary>
		/// Position within MoreAppsData.viewBlocks, assigned after all blocks are parsed.
		/// </summary>
		public int index;

		public string headerText;
		public string descriptionText;

		//Feature
		public LargeFeatureView largeFeatureView;

		public string featureImageURL;
		public Texture2D featureImage;

		public string featureButtonText;
		public Color featureButtonColor;

		public string featureLinkURL;
		public bool featureIsMovie;

		//Split Feature
		public SplitFeatureView splitFeatureView;

		public string splitLeftImageURL;
		public string splitLeftLinkURL;

		public string splitRightImageURL;
		public string splitRightLinkURL;

		//Panel
		public List<AppListItemInfo> appList;
		public PanelView panelView;

		public Color panelTitleColor;

		/// <summary>
		/// Maps the JSON type string to Type; any other string, including null, gives None.
		/// </summary>
		public void SetTypeFromString(string theString)
		{
			switch(theString)
			{
			case "feature_large":
				type = Type.LargeFeature;
				break;
			case "split_feature":
				type = Type.SplitFeature;
				break;
			case "panel_single_row":
				type = Type.PanelSingleRow;
				break;
			case "panel_prefer_two_rows":
				type = Type.PanelPreferTwoRows;
				break;
			case "panel_large_icons":
				type = Type.PanelLargeIcons;
				break;
			default:
				type = Type.None;
				break;
			}
		}

		[System.Serializable]
		public class AppListItemInfo
		{
			public string name;
			public string description;

			public string iconURL;
			public Texture2D icon;
			public string linkURL;
			public AppIconView appIconView;

			public string badgeURL;
		}
	}
}
