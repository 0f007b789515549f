/// <summary>
/// Plain data for unlocking one farm. cFarm reads these from the economy reader's list by farm
/// number minus one. It takes Cost as the farm unlock cost used in upgrade pricing, and reads
/// UnlockBarrierCost and UnlockBarrierTime for barrier queries.
/// </summary>
public class mFarmUnlock 
{
	#region Constructors
	public mFarmUnlock ()
	{
	}
	public mFarmUnlock (int level, double cost, int unlockBarrierTime, double unlockBarrierCost)
	{
		this._level = level;
		this._cost = cost;	
		this._unlockBarrierTime = unlockBarrierTime;
		this._unlockBarrierCost = unlockBarrierCost;
	}
	#endregion

	#region Member Variables
	private int _level;
	private double _cost;
	private int _unlockBarrierTime;
	private double _unlockBarrierCost;

	#endregion

	#region Get n Set
	public int Level {
		get {
			return _level;
		}
		set {
			_level = value;
		}
	}
	public double Cost
	{
		get {
			return _cost;
		}
		set {
			_cost = value;
		}
	}
	public int UnlockBarrierTime {
		get {
			return _unlockBarrierTime;
		}
		set {
			_unlockBarrierTime = value;
		}
	}
	public double UnlockBarrierCost {
		get {
			return _unlockBarrierCost;
		}
		set {
			_unlockBarrierCost = value;
		}
	}
	#endregion
}
