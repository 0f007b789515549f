/*
 * Plain data for one farm level. cFarm caches one instance per level as a template. Through the
 * copy constructor it makes per-farm copies, then rewrites their worker capacity and farming
 * speed, which leaves the template unchanged.
 */
using UnityEngine;

public class mFarm 
{

	#region Constructors
	public mFarm ()
	{
	}
	public mFarm (
		int level, 
		int farmersCount, 
		int walkingSpeed, 
		double  farmingSpeed, 
		double workerCapacity, 
		double walkingTime, 
		int nextBoostLevel,
		int lastBoostLevel)
	{
		this._level = level;
		this._farmersCount = farmersCount;
		this._walkingSpeed = walkingSpeed;
		this._farmingSpeed = farmingSpeed;
		this._workerCapacity = workerCapacity;
		this._walkingTime = walkingTime;
		this._nextBoostLevel = nextBoostLevel;
		this._lastBoostLevel = lastBoostLevel;
	}

	/// <summary>
	/// Copies every field, so changes to the new instance do not reach the source.
	/// </summary>
	public mFarm (mFarm farm)
	{
		this._level = farm .Level;
		this._farmersCount = farm .FarmersCount;
		this._walkingSpeed = farm .WalkingSpeed;
		this._farmingSpeed = farm .FarmingSpeed;
		this._workerCapacity = farm .WorkerCapacity;
		this._walkingTime = farm .WalkingTime;
		this._nextBoostLevel = farm .NextBoostLevel;
		this._lastBoostLevel = farm ._lastBoostLevel;
	}
	#endregion

	#region Member Variables
	private int _level;
	private int _farmersCount;
	private int _walkingSpeed;
	private double _farmingSpeed;
	private double _workerCapacity;
	private double _walkingTime;
	/// <summary>
	/// The 1-based level at which the next boost applies. cFarm follows it through the level list
	/// to count the boosts crossed.
	/// </summary>
	private int _nextBoostLevel;
	private int _lastBoostLevel;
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
	public int FarmersCount {
		get {
			return _farmersCount;
		}
		set {
			_farmersCount = value;
		}
	}
	public int WalkingSpeed {
		get {
			return _walkingSpeed;
		}
		set {
			_walkingSpeed = value;
		}
	}
	public double  WorkerCapacity {
		get {
			return _workerCapacity;
		}
		set {
			_workerCapacity = value;
		}
	}

	public double  WalkingTime {
		get {
			return _walkingTime;
		}
		set {
			_walkingTime = value;
		}
	}

	public int NextBoostLevel {
		get {
			return _nextBoostLevel;
		}
		set {
			_nextBoostLevel = value;
		}
	}
	public double  FarmingSpeed {
		get {
			return _farmingSpeed;
		}
		set {
			_farmingSpeed = value;
		}
	}

	public int LastBoostLevel
	{
		get {
			return _lastBoostLevel;
		}
		set {
			_lastBoostLevel = value;
		}
	}
	#endregion
}
