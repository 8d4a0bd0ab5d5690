/*
 * Row class for a movie behaviour table. After the base fields it reads a name, a note, a special
 * type, a terrain count, three flags, a combat point type, two UI show ids, a head sprite id and a
 * rigidbody flag, in that column order. EnumString returns the name and Comment the note.
 */
using com.bribevex.SDK;
using DataPacker;
using Wintellect.PowerCollections;

namespace com.bribevex.Common
{
	public partial class TableTemplateMovieBehaviour  : TableTemplateBase, ITableTemplateEnum
    {
		/// <summary>
		/// Values follow declaration order from 0, so adding a member anywhere but the end changes
		/// the numbers of those after it.
		/// </summary>
		public enum MovieBehaviourSpecialType
	    {
            /// <summary>
            /// 1-死亡
            /// </summary>
            Death,
            /// <summary>
            /// 2-入场显示
            /// </summary>
            Entrance,
        }


		public string EnumString
		{
			// Both strings come straight from parsed columns, so they are null until MapData has
			// run.
			get { return MovieBehaviourName; }
		}
		public string Comment
		{
			get { return Note; }
		}

		/// <summary>
		/// 表格里的名称
		/// </summary>
        public string MovieBehaviourName;
		public string Note;
		/// <summary>
		/// 没用
		/// </summary>
        public MovieBehaviourSpecialType SpecialType;
		/// <summary>
		/// 绊跌时多加几个地块，不要改，不好改成enum
		/// </summary>
        public int ExtendedTerrainCount;
		/// <summary>
		/// 是否在绊跌时随机转向
		/// </summary>
        public bool IsRandomTerrain;
		/// <summary>
		/// 是否离开森林
		/// </summary>
        public bool IsLeaveForest;
		/// <summary>
		/// 是否有主体掩体
		/// </summary>
        public bool IsLeaveBlindage;
		/// <summary>
		/// 静止时站着的points
		/// </summary>
        public SceneSubConfig.CombatPointType StandCombatPointType;
		/// <summary>
		/// 肥坦克界面红名显示ID
		/// </summary>
        public int TankUIShowId;
		/// <summary>
		/// 非肥坦克界面红名显示ID
		/// </summary>
        public int NonTankUIShowId;
		/// <summary>
		/// 被选时头像红框显示
		/// </summary>
        public string TankHeadShowSpriteId;
		/// <summary>
		/// 表明要播放的movie的behaviour是否需要用到刚体运动
		/// </summary>
        public bool IsUseRigidbody;

        public TableTemplateMovieBehaviour(int lineIndex) : base(lineIndex)
        {

        }

        /// <summary>
        /// Every field is set only here, so a row object that was never mapped keeps default values
        /// such as false flags and 0 counts.
        /// </summary>
        public override void MapData(ITableSerializer s)
        {
            ///////////////////////////////////////////////////
            //字段数量顺序：14
            /////////////////////////////////////////////////
            ///战车展示3
            ///用于显示战车一些表演
            ///新建策划更改此表格时无需重新打开导表开关重新导表，只需在重启游戏时打开导表开关即可
            ///movie_behaviour

            base.MapData(s);
            {
                s.Parse(LineIndex,ref MovieBehaviourName);
            }
            {
                s.Parse(LineIndex,ref Note);
            }
            {
                // Enum columns get the type's invalid value from TypeUtils alongside the field;
                // StandCombatPointType below follows the same pattern.
                s.Parse(LineIndex, ref SpecialType, TypeUtils.GetEnumInvalid<MovieBehaviourSpecialType>());
            }
            {
                s.Parse(LineIndex,ref ExtendedTerrainCount);
            }
            {
                s.Parse(LineIndex,ref IsRandomTerrain);
            }
            {
                s.Parse(LineIndex,ref IsLeaveForest);
            }
            {
                s.Parse(LineIndex,ref IsLeaveBlindage);
            }
            {
                // Read after the three terrain and cover flags and before the two UI show ids.
                // Moving any Parse call shifts all later fields.
                s.Parse(LineIndex, ref StandCombatPointType, TypeUtils.GetEnumInvalid<SceneSubConfig.CombatPointType>());
            }
            {
                s.Parse(LineIndex,ref TankUIShowId);
            }
            {
                s.Parse(LineIndex,ref NonTankUIShowId);
            }
            {
                // The sprite id is kept as a string, while the two show ids above it are ints.
                s.Parse(LineIndex,ref TankHeadShowSpriteId);
            }
            {
                s.Parse(LineIndex,ref IsUseRigidbody);
            }

        }
    }
}
