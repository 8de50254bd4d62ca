/// <summary>
/// Hands out preallocated raid objects from two fixed rings of 100, so callers reuse the same
/// instances instead of allocating. Each getter advances its cursor and wraps to 0, so an object
/// comes back 100 calls later.
/// </summary>
public class PoolManager {
	public const int MAX_RAID_USERINFO_COUNT = 100;
	public const int MAX_RAID_DAMAGE_COUNT = 100;

	private static PoolManager _instance;
	private int nRaidUserInfo;
	private int nRaidDamage;

	public server.RaidUserInfo[] m_pRaidUserInfo = new server.RaidUserInfo[MAX_RAID_USERINFO_COUNT];
	public server.RaidDamage[] m_pRaidDamage = new server.RaidDamage[MAX_RAID_DAMAGE_COUNT];

	private PoolManager () {
		int i = 0;
		for ( i = 0; i < MAX_RAID_USERINFO_COUNT; i++ ) {
			m_pRaidUserInfo[i] = new server.RaidUserInfo();
		}
		for ( i = 0; i < MAX_RAID_DAMAGE_COUNT; i++ ) {
			m_pRaidDamage[i] = new server.RaidDamage();
		}
	}

	public static PoolManager Instance {
		get {
			if ( _instance == null ) {
				_instance = new PoolManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Resets both cursors to -1 so the next getter returns slot 0; before the first Initialize
	/// both cursors are 0 and the first call returns slot 1.
	/// </summary>
	public void Initialize () {
		nRaidUserInfo = -1;
		nRaidDamage = -1;
	}

	public server.RaidUserInfo GetRaidUserInfo () {
		++nRaidUserInfo;
		if ( nRaidUserInfo >= MAX_RAID_USERINFO_COUNT ) {
			nRaidUserInfo = 0;
		}
		
		return m_pRaidUserInfo[nRaidUserInfo];
	}

	public server.RaidDamage GetRaidDamage () {
		++nRaidDamage;
		if ( nRaidDamage >= MAX_RAID_DAMAGE_COUNT ) {
			nRaidDamage = 0;
		}

		return m_pRaidDamage[nRaidDamage]; ;
	}
}
