/*
 * Asks the server to give a skill to one owned footballer from an item, placing it in a chosen
 * skill slot. It stores the team, the owned-footballer map and the formation ids that come back.
 * The request values sit in a cRequestGiveSkill, which either constructor can create. SendContent
 * copies its three fields into the body, and CallbackNetworkContent parses the response in three
 * steps that stop at the first failure. The parsing helpers match those of the other footballer
 * item messages here, including the test data used when NetworkTest.IsTest is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Network;
using DataBase;


namespace Network
{
	/// <summary>
	/// Holds the three values sent with the request; the field names match the body keys that
	/// SendContent writes.
	/// </summary>
	public class cRequestGiveSkill
	{
		public long user_footballer_id;
		public int item_id;
		public int skill_slot_number;
		
		// コンストラクタ
		public cRequestGiveSkill( long in_user_footballer_id, int in_item_id, int in_skill_slot_number )
		{
			
			this.user_footballer_id = in_user_footballer_id;
			this.item_id = in_item_id;
			this.skill_slot_number = in_skill_slot_number;
		}
		
		
		/// <summary>
		/// Used for the debug log that the constructors write; the color tags are Unity rich-text
		/// markup.
		/// </summary>
		public override string ToString ()
		{
			return "<color=lime>user_footballer_id = " + user_footballer_id +  " item_id = " + item_id + " skill_slot_number = " + skill_slot_number +  "</color>";
		}

	}
	
	
	public class MessageUseItemFootballerGiveSkill : Message
	{
		/// <summary>
		/// Set once by a constructor. SendContent returns false without a body when this is null,
		/// which happens if the first constructor receives null.
		/// </summary>
		public  cRequestGiveSkill	RequestGiveSkill{			get; private set;		}
		
		public TeamData TeamData{get; private set;}
		public Dictionary<long, OwnedFootballerData> OwnedFootballers{ get; private set; }
		public List<int> Formations{ get; private set; }

		
		// コンストラクタ
		public MessageUseItemFootballerGiveSkill(Message.Callback in_callback, cRequestGiveSkill in_cRequestSkill, Network.Message.CallbackErrorDialog callbackErrorDialog=null) : base(Network.Command.GetUseItemFootballerGiveSkill, in_callback, callbackErrorDialog )
		{
			// The instance is kept as passed, so changes made to it before sending still reach the
			// body.
			RequestGiveSkill = in_cRequestSkill;
			DebugTool.Log(RequestGiveSkill.ToString());
		}
		
		
		// コンストラクタ
		public MessageUseItemFootballerGiveSkill(Message.Callback in_callback, long in_user_footballer_id, int in_item_id, int in_skill_slot_number, Network.Message.CallbackErrorDialog callbackErrorDialog=null) : base(Network.Command.GetUseItemFootballerGiveSkill, in_callback, callbackErrorDialog )
		{
			RequestGiveSkill = new cRequestGiveSkill( in_user_footballer_id, in_item_id, in_skill_slot_number );
			DebugTool.Log(RequestGiveSkill.ToString());
		}
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(this.Command);

			if( RequestGiveSkill != null )
			{
				data = new Dictionary<string, object>();
				
				data.Add("user_footballer_id", RequestGiveSkill.user_footballer_id);
				data.Add("item_id", RequestGiveSkill.item_id);
				data.Add("skill_slot_number", RequestGiveSkill.skill_slot_number);
				
			}
			else
			{
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Fills TeamData, OwnedFootballers and Formations in that order. If a later step fails,
		/// earlier properties keep their new values.
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			{ // チーム情報
				TeamData team;
				if (!GetTeamData(data, out team))
				{
					return false;
				}
				this.TeamData = team;
			}
			
			{ // 選手情報
				Dictionary<long, OwnedFootballerData> footballers;
				if( !GetOwnedFootballerData( data, out footballers ) )
				{
					return false;
				}
				this.OwnedFootballers = footballers;
			}
			
			{ // フォーメーション情報
				List<int> formations;
				if( !GetFormationData(data,out formations) )
				{
					return false;
				}
				this.Formations = formations;
			}
			
			return true;
		}
		/// <summary>
		/// Test mode builds a test team; otherwise the user_team key must parse or the call fails.
		/// </summary>
		public static bool GetTeamData(IDictionary data, out TeamData team)
		{
			team = null;
			if (NetworkTest.IsTest == false)
			{
				if( !JsonHelper.FromJson<TeamData>(data, out team, "user_team") )
				{
					return false;
				}
			}
			else
			{
				team = new TeamData().SetTest();
			}
			return true;
		}
		
		/// <summary>
		/// Maps each parsed footballer by its id. A non-dictionary entry or a parse failure rejects
		/// the whole list, and a repeated id makes Dictionary.Add throw.
		/// </summary>
		public static bool GetOwnedFootballerData( IDictionary data, out Dictionary<long, OwnedFootballerData> footballers )
		{
			footballers = null;
			if( NetworkTest.IsTest == false )
			{
				List<object> list;
				
				if (!Message.GetData(data, "user_footballers", out list))
				{
					return false;
				}
				
				var tempFootballers = new Dictionary<long, OwnedFootballerData>();
				foreach (object item in list)
				{
					var dataSource = item as IDictionary;
					if (dataSource == null)
					{
						DebugTool.LogWarning("wrong footballerSource");
						return false;
					}
					OwnedFootballerData OwnedizedFootballerData;
					if (!JsonHelper.FromJson<OwnedFootballerData>(dataSource, out OwnedizedFootballerData))
					{
						return false;
					}
					tempFootballers.Add( OwnedizedFootballerData.id, OwnedizedFootballerData );
				}
				
				footballers = tempFootballers;
			}
			else
			{
				footballers = new Dictionary<long, OwnedFootballerData>();
			}
			return true;
		}

		/// <summary>
		/// Each formation_ids element goes through Convert.ToInt32, so 5, 5L and "5" all give 5 and
		/// null gives 0. Any element that can't be converted is logged and fails the whole list.
		/// </summary>
		public static bool GetFormationData(IDictionary data, out List<int> formations)
		{
			formations = null;
			if (NetworkTest.IsTest == false)
			{
				List<object> dataSource;
				if (!Message.GetData(data, "formation_ids", out dataSource))
				{
					return false;
				}
				var tempFormation = new List<int>();
				try
				{
					foreach(var formationID in dataSource )
					{
						tempFormation.Add(Convert.ToInt32(formationID));
					}
				}
				catch(Exception e)
				{
					DebugTool.LogWarning("wrong formation_ids idnt=[" + dataSource + "] e=" + e);
					return false;
				}
				formations = tempFormation;
			}
			else
			{
				formations = new List<int>();
			}
			return true;
		}
		
	}
}
