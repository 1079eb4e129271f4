/*
 * Asks the server to reset the status of one owned footballer with an item and stores the team,
 * the owned-footballer map and the formation ids it returns. The footballer id given to the
 * constructor becomes TargetId and is sent unchecked as user_footballer_id. The response is parsed
 * only after a successful call, in three steps that stop at the first failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Network;
using DataBase;


namespace Network
{
	public class MessageUseStatusResetItem : Message
	{
		public long TargetId{ get; private set; }
		public TeamData TeamData{get; private set;}
		public Dictionary<long, OwnedFootballerData> OwnedFootballers{ get; private set; }
		public List<int> Formations{ get; private set; }
		
		// コンストラクタ
		public MessageUseStatusResetItem(Message.Callback callback, long user_footballer_id) : base(Command.UseStatusResetItem, callback )
		{
			this.TargetId = user_footballer_id;
		}
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(this.Command);
			
			// The body always holds exactly one key, so SendContent never returns false.
			data = new Dictionary<string, object>();
			data.Add("user_footballer_id", TargetId);
			
			return true;
		}
		
		/// <summary>
		/// Returns false at once on a failed response. Otherwise it parses team, footballers and
		/// formations in that order, and a failed later step keeps earlier properties updated.
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if( success == false )
			{
				return false;
			}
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
		/// Test mode yields a test team without reading data; otherwise user_team must parse.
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
		/// Collects user_footballers into a map keyed by each footballer's id. One malformed entry
		/// rejects the list, and a repeated id makes Dictionary.Add throw.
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
		/// Each element of formation_ids passes through Convert.ToInt32, so 7L and "7" both become
		/// 7 and null becomes 0. An element that can't be converted is logged and fails the whole
		/// list.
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
