/*
 * Declares the fixed list of data manager types and the base class for one row of master data,
 * which is filled from a parsed CSV by reflection. DataDefine.AllManager is read in order by
 * GameTotalDataManager, which makes one singleton per type. DataBasis.SetupData maps each instance
 * field to the column with the same name, converts the cell text to the field's type, and runs
 * AfterSetup once every field is set. Row classes hand ISerializable work to SerializeHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine;

namespace DataBase
{
    public static class DataDefine
    {
        /// <summary>
        /// When true, GameTotalDataManager.CheckUpdate always reports no update and CheckUpdateAll
        /// ignores databases missing from the version list, so the data already held is kept.
        /// </summary>
        public static readonly bool IsUseLocal = false;
        public static readonly bool IsNoTextError = true;
        public static readonly bool IsNoTextWarning = true;
        public static readonly bool IsDumpAfterSetup = false;

        public static readonly Region REGION_TEST_DEFAULT = Region.JP;

        /// <summary>
        /// Format patterns taking one argument in {0}; a name of use_agreement, for example, would
        /// give DataBase/use_agreement.csv and use_agreement.db.
        /// </summary>
        public static readonly string RESOURCE_NAME = "DataBase/{0}.csv";
        public static readonly string SAVE_NAME = "{0}.db";

        /// <summary>
        /// This order is the order in which GameTotalDataManager creates, loads, saves and sets up
        /// the managers, and it drives the load progress fraction. Each type must expose a public
        /// static parameterless GetInstance, found through FlattenHierarchy, that returns a
        /// MonoBehaviour implementing IManagerBase, or GameTotalDataManager.Awake throws.
        /// </summary>
        public static Type[] AllManager = new Type[] {
				// text must be first
				typeof (TextDataManager),

				// from csv
				typeof (GameConstantDataManager),
				typeof (BlockDataManager),
				typeof (AreaDataManager),
				typeof (HometownDataManager),
				typeof (ClubLevelDataManager),
				typeof (ClubPhraseDataManager),
				typeof (TacticalTrainingRankDataManager),
				typeof (TacticalTrainingDataManager),
				typeof (EmblemDataManager),

				typeof (FormationDataManager),
				typeof (NpcClubDataManager),
				typeof (TrainingNpcMatchDataManager),
				typeof (NationalityDataManager),
				typeof (RarityDataManager),
				typeof (PcFootballerDataManager),
				typeof (NpcFootballerDataManager),
				typeof (FootballerLevelDataManager),
				typeof (SkillDataManager),
				typeof (IndividualTrainingDataManager),

				typeof (LeagueDataManager),
				typeof (LeagueAwardDataManager),
				typeof (LeagueNpcMatchDataManager),
				typeof (ItemDataManager),
				typeof (ShopItemContentDataManager),

				typeof (ShopItemDataManager),
				typeof (IapShopItemDataManager),
				typeof (UniformSetDataManager),
				typeof (GachaGroupDataManager),
				typeof (GachaDataManager),

				typeof (GachaElevensDataManager),
				typeof (GreetingCommentDataManager),
				typeof (NgWordDataManager),
				typeof (LoginBonusItemDataManager),

				typeof (HelpMenuDataManager),
				typeof (HelpTextDataManager),
				typeof (CupScheduleDataManager),
				typeof (CupPraiseTextsDataManager),
				typeof (CupAwardDataManager),

				typeof (CupNewsDataManager),
				typeof (CupNewsSchedulesDataManager),
				typeof (CupNewsAwardsDataManager),
				typeof(NightCupNewsScheduleDataManager),
				typeof(NightCupAwardDataManager),

				typeof(NightCupScheduleDataManager),
				typeof(NightCupPraiseTextsDataManager),
				
				typeof(ClubNameDataManager),

				typeof (Tutorial2DataManager),
				typeof (Tutorial2AwardsDataManager),
				typeof (CampaignDataManager),
				typeof (InviteAwardDataManager),
				typeof (BarcodePartsDataManager),

				typeof (BarcodeAwardsDataManager),
				typeof (FriendMatchDataManager),
				typeof (AssetBundleDataManager),
				typeof (FootballersPresentCostDataManager),
				typeof (TipsDataManager),
				
				typeof(UseAgreementDataManager),
				typeof (CampaginSchedulesDataManager),
				typeof (UrlWebViewDataManager),
				typeof (MatchConstantDataManager),
				typeof (PositionBonusDataManager),

				typeof (TeamTacticsDataManager),

				typeof (LegendTextDataManager),
				typeof (LegendScheduleDataManager),
				typeof (LegendLevelsDataManager),
				typeof (LegendCirclesDataManager),
				typeof (LegendMissionTypesDataManager),

				typeof (LegendMissionsDataManager),

				typeof (BannerTypesDataManager),

				typeof(ChallengeDataManager),
				typeof(ChallengeEventDataManager),
				typeof(ChallengeAwardDataManager),
				typeof(ChallengeEventAwardDataManager),
				typeof (Campaign2DataManager),
			};
    }

    // データベース関連
    // 必ず先に GameTotalDataManager.Instanceを取得してから使うこと
    // 各マネージャには GameTotalDataManager を経由してアクセスすることを推奨
    [Serializable]
    public abstract class DataBasis : ISerializable, IDataAfterSetup
    {
        public DataBasis()
        {
        }

        /// <summary>
        /// Serialization is handed to SerializeHelper with this instance; subclasses pair it with a
        /// protected (SerializationInfo, StreamingContext) constructor that calls
        /// SerializeHelper.Constructor, as UseAgreementData does.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.GetObjectData(this, info, context);
        }

        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }

        // セットアップ後の処理
        public virtual void AfterSetup()
        {
        }

        /// <summary>
        /// Fills this row from row index line of csv; columnDic maps each column name to its column
        /// index.
        /// </summary>
        public void SetupData(string[,] csv, int line, IDictionary columnDic)
        {
            SetupData((object)this, csv, line, columnDic);
        }

        // csvの一行を列名と同じ名前のフィールドへ設定する
        public static void SetupData(object obj, string[,] csv, int line, IDictionary columnDic)
        {
            Type type = obj.GetType();

            // A null map is rejected before any field is touched.
            if (columnDic == null)
                throw new Exception("columnDic is null");

            // NonPublic is included, so private and readonly fields such as UseAgreementData.id
            // are written here through reflection.
            FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

            foreach (FieldInfo field in fields)
            {
                Type fieldType = field.FieldType;
                string columnName = field.Name;

                // Fields marked NonSerialized are skipped and need no matching column.
                if (field.IsDefined(typeof(NonSerializedAttribute), false))
                    continue;

                // Every other field must have a column; the first missing one logs and throws,
                // leaving any earlier fields of this row already set.
                if (!columnDic.Contains(columnName))
                {
                    Debug.LogError("not found column-name=[" + columnName + "] in " + type.Name);
                    throw new Exception("not found column-name=[" + columnName + "] in " + type.Name);
                }

                // The map's values must be boxed ints, since they are unboxed directly.
                int column = (int)columnDic[columnName];
                string source = csv[line, column];

                // An empty or null cell leaves the field at its default, e.g. 0 for an int or null
                // for a string.
                if (string.IsNullOrEmpty(source))
                    continue;

                try
                {
                    object value;
                    // Enum cells are read as numbers through Convert.ToInt32, so a cell holds "2"
                    // rather than a name; other types convert with the invariant culture, so "1.5"
                    // parses as 1.5 whatever the device locale.
                    if (fieldType.IsEnum)
                        value = Convert.ToInt32(source);
                    else
                        value = Convert.ChangeType(source, fieldType, System.Globalization.CultureInfo.InvariantCulture);

                    field.SetValue(obj, value);
                }
                catch (Exception e)
                {
                    // Any conversion failure is rethrown with the cell text, target type, column
                    // name and row class so the bad cell can be located.
                    throw new Exception("fail set source=[" + source + "] fieldType=" + fieldType + " column-name=[" + columnName + "] in " + type.Name + " e=" + e);
                }
            }

            // AfterSetup runs only after all fields have been assigned; the interface check also
            // lets this static overload fill objects that are not DataBasis.
            if (typeof(IDataAfterSetup).IsAssignableFrom(type))
                ((IDataAfterSetup)obj).AfterSetup();
        }
    }
}
