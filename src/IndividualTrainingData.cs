/*
 * Defines a serializable individual training row of level, points, time limit, speed, ball and
 * bomb counts and an experience rate per save. Its manager only passes its arguments to the base
 * constructor.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

[Serializable]
public class IndividualTrainingData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int footballer_level;
	public readonly int training_point;
	public readonly int game_point;
	public readonly int timelimit;
	public readonly int speed;
	public readonly int ball_cnt;
	public readonly int bomb_cnt;
	public readonly float exp_per_save;

	private IndividualTrainingData()
	{
	}

    protected IndividualTrainingData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}

public class IndividualTrainingDataManager : DataBase.ManagerBase<IndividualTrainingDataManager, IndividualTrainingData>
{
	
	public IndividualTrainingDataManager() : base("individual_trainings", 1)
	{
	}
}
