/*
 * Turns downloaded JSON text into the fields of a LocalizationData and a MoreAppsData component,
 * both assigned in the scene, and signals completion by setting each one's
 * hasFinishedPopulatingData flag, which other components poll. The localization path reads a
 * location and a list of station call letters. The more-apps path reads page colors and button
 * images, then walks a "blocks" array and picks a parse helper for each block type; each helper
 * appends its finished block to moreAppsData.viewBlocks. The two attribute helpers catch lookup
 * exceptions and set a shared broken flag, which keeps the more-apps data from being marked
 * finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

namespace VELVATIX.Trampoline
{
	public class JSONToData : MonoBehaviour
	{
		public MoreAppsData moreAppsData;
		public LocalizationData localizationData;

		/// <summary>
		/// Set by either attribute helper when a lookup throws; once it is true,
		/// CreateMoreAppsDataFromJSONString leaves hasFinishedPopulatingData false.
		/// </summary>
		private bool moreAppsDataIsBroken;

		public void CreateLocalizationDataFromJSONString(string theJSONString)
		{
			// Replacing the list means a second call discards the stations from an earlier call
			// rather than appending to them.
			localizationData.stations = new List<LocalizationData.StationInfo>();

			JSONNode aJSONNode = JSON.Parse(theJSONString);
			localizationData.country = aJSONNode["country"];
			localizationData.state = aJSONNode["state"];
			localizationData.zipcode = aJSONNode["zipcode"];

			Debug.Log(aJSONNode["stations"]);
			// Each child of "stations" is read as an array whose first element is the call
			// letters; empty arrays are skipped and any extra elements are ignored.
			IEnumerable<JSONNode> stationNodeEnumerator = aJSONNode["stations"].Children;
			foreach(JSONNode node in stationNodeEnumerator)
			{
				JSONArray stationArray = node.AsArray;
				if(stationArray.Count > 0)
				{
					LocalizationData.StationInfo stationInfo = new LocalizationData.StationInfo();
					stationInfo.callLetters = stationArray[0].Value;
					// The logo URL is a fixed prefix, the upper-cased call letters and ".png", so
					// "wxyz" yields a name ending in "WXYZ.png".
					stationInfo.imageURL = "http://image.broadcaster.example/station-images/apps/bw/" + stationInfo.callLetters.ToUpper() + ".png";
					localizationData.stations.Add(stationInfo);
				}
			}

			// Set last so that LocalizationDataDownloader.Update, which polls this flag, only sees
			// a complete station list.
			localizationData.hasFinishedPopulatingData = true;
		}

		public void CreateMoreAppsDataFromJSONString(string theJSONString)
		{
			// Cleared before parsing, so a parse failure below leaves an empty list with the
			// finished flag still false.
			moreAppsData.viewBlocks = new List<MoreAppsViewBlock>();
			JSONNode aJSONNode;

			try
			{
				aJSONNode = JSON.Parse(theJSONString);
			}
			catch
			{
				Debug.Log("String is not JSON");
				return;    
			}

			//App Data
			moreAppsData.moreAppsButtonImageURL = AttributeFromJSONNode(aJSONNode, "more_apps_icon_image");
			moreAppsData.moreAppsButtonBadgeURL = AttributeFromJSONNode(aJSONNode, "more_apps_badge_image");
			moreAppsData.headerColor = HexToColor.ColorFromHexString(AttributeFromJSONNode(aJSONNode, "header_color"));
			moreAppsData.backgroundColor = HexToColor.ColorFromHexString(AttributeFromJSONNode(aJSONNode, "background_color"));
			moreAppsData.panelTitleColor = HexToColor.ColorFromHexString(AttributeFromJSONNode(aJSONNode, "panel_title_color"));

			//Data Blocks
			JSONArray aJSONArray = ArrayAttributeFromJSONNode(aJSONNode, "blocks");
			// Without a blocks array the method returns before setting the finished flag or any
			// indexes.
			if(aJSONArray == null)
			{
				return;
			}
			foreach(JSONNode node in aJSONArray)
			{
				string typeAttribute = AttributeFromJSONNode(node, "type");
				MoreAppsViewBlock aViewBlock = new MoreAppsViewBlock();
				aViewBlock.SetTypeFromString(typeAttribute);
				// A type string that is unknown or missing gives Type.None, which falls to the
				// default case, so that block is never added to viewBlocks.
				switch(aViewBlock.type)
				{
				case MoreAppsViewBlock.Type.LargeFeature:
					ParseMoreAppsFeatureBlock(node, aViewBlock);
					break;
				case MoreAppsViewBlock.Type.SplitFeature:
					ParseMoreAppsSplitFeatureBlock(node, aViewBlock);
					break;
				case MoreAppsViewBlock.Type.PanelSingleRow:
					ParseMoreAppsListBlock(node, aViewBlock);
					break;
				case MoreAppsViewBlock.Type.PanelPreferTwoRows:
					//Currently treated like a list block
					ParseMoreAppsListBlock(node, aViewBlock);
					break;
				case MoreAppsViewBlock.Type.PanelLargeIcons:
					//Currently treated like a list block
					ParseMoreAppsListBlock(node, aViewBlock);
					break;
				default:
					//Do nothing
					break;
				}
			}

			// An exception in any attribute lookup, during this call or an earlier one, keeps the
			// data marked unfinished.
			if(!moreAppsDataIsBroken)
			{
				moreAppsData.hasFinishedPopulatingData = true;
			}

			// Indexes follow position in viewBlocks, not in the JSON array: for blocks [unknown,
			// feature_large], the feature block gets index 0 because the unknown one was dropped.
			for(int i = 0; i < moreAppsData.viewBlocks.Count; i++)
			{
				moreAppsData.viewBlocks[i].index = i;
			}
		}

		private void ParseMoreAppsFeatureBlock(JSONNode theNode, MoreAppsViewBlock theViewBlock)
		{
			theViewBlock.featureImageURL = AttributeFromJSONNode(theNode, "image");
			theViewBlock.featureLinkURL = AttributeFromJSONNode(theNode, "link");
			theViewBlock.featureButtonText = AttributeFromJSONNode(theNode, "button_text");
			theViewBlock.featureButtonColor = HexToColor.ColorFromHexString(AttributeFromJSONNode(theNode, "button_color"));

			moreAppsData.viewBlocks.Add(theViewBlock);
		}

		private void ParseMoreAppsSplitFeatureBlock(JSONNode theNode, MoreAppsViewBlock theViewBlock)
		{
			theViewBlock.splitLeftImageURL = AttributeFromJSONNode(theNode, "left_image");
			theViewBlock.splitLeftLinkURL = AttributeFromJSONNode(theNode, "left_link");
			theViewBlock.splitRightImageURL = AttributeFromJSONNode(theNode, "right_image");
			theViewBlock.splitRightLinkURL = AttributeFromJSONNode(theNode, "right_link");

			moreAppsData.viewBlocks.Add(theViewBlock);
		}

		private void ParseMoreAppsListBlock(JSONNode theNode, MoreAppsViewBlock theViewBlock)
		{
			theViewBlock.headerText = AttributeFromJSONNode(theNode, "header_text");
			theViewBlock.descriptionText = AttributeFromJSONNode(theNode, "description");

			//List Apps
			theViewBlock.appList = new List<MoreAppsViewBlock.AppListItemInfo>();
			// A list block with no apps array returns here, so that block is never added to
			// viewBlocks.
			JSONArray appArray = ArrayAttributeFromJSONNode(theNode, "apps");
			if(appArray == null)
			{
				return;
			}
			foreach(JSONNode node2 in appArray)
			{
				MoreAppsViewBlock.AppListItemInfo appListItemInfo = new MoreAppsViewBlock.AppListItemInfo();
				appListItemInfo.name = AttributeFromJSONNode(node2, "name");
				appListItemInfo.iconURL = AttributeFromJSONNode(node2, "image");
				appListItemInfo.linkURL = AttributeFromJSONNode(node2, "link");
				appListItemInfo.badgeURL = AttributeFromJSONNode(node2, "badge");
				appListItemInfo.description = AttributeFromJSONNode(node2, "description");
				theViewBlock.appList.Add (appListItemInfo);
			}
			// Copies the page-wide title color, which is read before the blocks loop, so every
			// list block shares it.
			theViewBlock.panelTitleColor = moreAppsData.panelTitleColor;
			moreAppsData.viewBlocks.Add(theViewBlock);
		}

		/// <summary>
		/// Returns the node's value for the key, or an empty string when the lookup throws, in
		/// which case the broken flag is also set.
		/// </summary>
		private string AttributeFromJSONNode(JSONNode theNode, string theAttribute)
		{
			string value = string.Empty;
			try
			{
				value = theNode[theAttribute];
			}
			catch
			{
				Debug.Log("More Apps is Broken");
				moreAppsDataIsBroken = true;
			}
			return value;
		}

		/// <summary>
		/// Returns null when the lookup or the array conversion throws and marks the data broken;
		/// callers treat null as having no entries.
		/// </summary>
		private JSONArray ArrayAttributeFromJSONNode(JSONNode theNode, string theAttribute)
		{
			JSONArray aJSONArray = null;
			try
			{
				aJSONArray = theNode[theAttribute].AsArray;
			}
			catch
			{
				aJSONArray = null;
				moreAppsDataIsBroken = true;
			}
			return aJSONArray;
		}
	}
}
