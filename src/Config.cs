/// <summary>
/// Holds only compile-time constants and has no state or methods: three level indices, two tag
/// strings, collision power thresholds and a collision radius, a per-frame sound cap, ragdoll push
/// values, water level and drag, player health and damage per source, a hit power, four product
/// identifier strings, a URL, a 240 gameplay timer and a leaderboard identifier. Because these are
/// const, each value is inlined into the code that reads it, so changing one means rebuilding every
/// user.
/// </summary>
public class Config
{
	
	public const int MenuLevelIndex = 1;
	public const int BeachLevelIndex = 2;
	public const int IceLevelIndex = 3;
	
	public const string PlayerTag = "Player";
	public const string WaterTag = "WaterVolume";
	
	public const float MinCollisionPowerForSound = 0.01f;
	public const float MinCollisionPowerForScore = 0.0001f;
	public const float MinCollisionPowerForNonPlayerObject = 0.5f;
	public const float MaxCollisionRadius = 40;
	public const int MaxSoundsPerFrame = 2;
	
	public const float RagdollPushPower = 50;
	public const float RagdollOffTheGroundPower = 50;
	
	public const float WaterLevel = 2.1f;
	
	public const float WaterDrag = 1;
	public const float WaterAngularDrag = 1.5f;
	
	public const int PlayerHealthAmount = 100;
	public const int ZombieDamage = 10;
	public const int ExplosionDamage = 20;
	public const int CarDamage = 15;
	public const int SpiderDamage = 5;
	
	public const float PlayerHitPower = 5;
	
	public const string IAP_Rocket = "com.renvoro.goat.commando.rocket";
	public const string IAP_Homing = "com.renvoro.goat.commando.homing";
	public const string IAP_Unlim = "com.renvoro.goat.commando.unlimited";
	public const string IAP_Map2 = "com.renvoro.goat.commando.map2";
	
	public const string ProVersionUrl = "http://google.com";
	
	public const float GameplayTimer = 240;
	
	public const string LeaderboardIOSID = "com.shark.attack.high.score";
}
