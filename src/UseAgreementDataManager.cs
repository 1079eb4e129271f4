/*
 * Defines the row type and manager for the use_agreement master data. Each row carries an id and a
 * jp text filled by DataBasis.SetupData, and GetStrList copies the jp texts out in AllData order.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Runtime.Serialization;

// 利用規約
[Serializable]
public class UseAgreementData : DataBase.DataBasis
{
	private UseAgreementData () { }

	protected UseAgreementData (SerializationInfo info, StreamingContext context)
	{ 
		SerializeHelper.Constructor (this, info, context); 
	}

	public readonly int id;
	public readonly string jp;
}

public class UseAgreementDataManager : DataBase.ManagerBase<UseAgreementDataManager, UseAgreementData>
{
	public UseAgreementDataManager() : base("use_agreement", 1)
	{
	}
	
	///<summary>
	///Stringリストの語り
	///</summary>
	///<returns>Stringリスト</returns>
	static public List<string> GetStrList ()
	{
		List<string> _list = new List<string>();
		// An empty table gives an empty list, and a row whose jp cell was empty adds null.
		foreach (UseAgreementData data in AllData) {
			_list.Add(data.jp);
		}
		return _list;
	}
}
