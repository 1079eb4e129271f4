/*
 * Asks the server to remove a skill from one owned footballer by using an item. It then stores the
 * team, the owned-footballer map and the formation ids from the response. SendContent returns
 * false without building a body when the footballer id is 0. CallbackNetworkContent fills the
 * three properties in order and stops at the first part that fails to parse. Each parser returns
 * test or empty data when NetworkTest.IsTest is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Network;
using DataBase;


namespace Network
{
	public class MessageUseItemFootballerDelSkill : Message
	{
		public TeamData TeamData{get; private set;}
		public Dictionary<long, OwnedFootballerData> OwnedFootballers{ get; private set; }
		public List<int> Formations{ get; private set; }

		public long user_footballer_id;
		public int item_id;
		
		// コンストラクタ
		public MessageUseItemFootballerDelSkill(Message.Callback in_callback, long in_user_footballer_id, int in_item_id, Network.Message.CallbackErrorDialog callbackErrorDialog=null) : base(Network.Command.GetUseItemFootballerDelSkill, in_callback, callbackErrorDialog )
		{
			user_footballer_id = in_user_footballer_id;
			item_id = in_item_id;
			DebugTool.Log("<color=lime>user_footballer_id = " + user_footballer_id + "</color>");
		}
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(this.Command);
			
			if( user_footballer_id != 0 )
			{
				data = new Dictionary<string, object>();
				
				data.Add("user_footballer_id", user_footballer_id);
				data.Add("item_id", item_id);
				
			}
			else
			{
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Parts are read in a fixed order: team, footballers, formations. A failure leaves earlier
		/// properties already set and later ones untouched.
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
		/// In test mode it builds a test team instead of reading user_team; otherwise it fails when
		/// that key can't be parsed.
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
		/// Builds a map keyed by each footballer's id from the user_footballers list. An entry that
		/// isn't a dictionary, or that fails to parse, rejects the whole list. Two entries with the
		/// same id make Dictionary.Add throw.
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
		/// Converts each formation_ids element with Convert.ToInt32, so both numbers and numeric
		/// strings work: 3L and "3" both give 3, and a null element gives 0. A value that can't be
		/// converted is caught and logged, and the whole list fails.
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
