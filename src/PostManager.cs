/// <summary>
/// Keeps the mail lists per state index and talks to the server for them. LoadList requests one
/// state's list, and its listener marks that state loaded and refreshes the view. InputList
/// replaces a state's list and total. CheckPostReceive checks inventory space before a claim, and
/// ReceivePost claims one entry by index.
/// </summary>
public class PostManager {
	/// <summary>
	/// Indexed by state; LoadList's listener stores 2, and Initialize resets every slot to 0.
	/// </summary>
	public int[] Loaded = new int[2];
	public bool[] IsNewPost = new bool[2];
	/// <summary>
	/// Sized by the menu's tab count while the other arrays have two slots, so a state must be
	/// valid for both.
	/// </summary>
	public System.Collections.Generic.List<CPostInfo>[] PostData = new System.Collections.Generic.List<CPostInfo>[PostMenu.TAB_LABELS.Length];

	public int[] TotalCounts = new int[2];

	private PostManager () {
		IsNew = false;
		for ( int i = 0; i < PostData.Length; i++ ) {
			PostData[i] = new System.Collections.Generic.List<CPostInfo>();
		}
	}

	private static PostManager _instance = null;
	public static PostManager Instance {
		get {
			if ( _instance == null ) {
				_instance = new PostManager();
			}
			return _instance;
		}
	}

	public bool IsNew { get; set; }

	public void Initialize () {
		IsNew = false;

		Util.Memset(Loaded, 0);
		Util.Memset(IsNewPost, false);
		
		for ( int i = 0; i < PostData.Length; i++ ) {
			PostData[i].Clear();
		}
	}

	public void NewPost () {
		IsNew = true;
	}

	public string ConvertPostDescription ( int code ) {
		return string.Format("-{0}", DataUtil.GetText(code, 0, true));
	}

	/// <summary>
	/// Returns 1 when the item fits, -1 when the item inventory lacks a free slot and -2 when the
	/// pet inventory does, asking for one slot each time. Types that need both check the item
	/// inventory first, so -1 wins.
	/// </summary>
	public int CheckPostReceive ( CPostInfo post ) {
		Inventory inven = Inventory.Instance;
		int category = Util.GetCategory(post.ItemCode);
		int count = 1;
		switch ( category ) {
		case 4:
			int type = DataUtil.GetInfo(post.ItemCode, 1);
			int subType = DataUtil.GetInfo(post.ItemCode, 2);
			switch ( type ) {
			case 19:
			case 22:
			case 23:
			case 30:
				if ( !inven.CheckEmptyPet(count) ) {
					return -2;
				}
				break;
			case 24:
			case 25:
			case 26:
			case 27:
			case 28:
			case 29:
			case 39:
			case 40:
			case 42:
				if ( !inven.CheckEmptyInven(count) ) {
					return -1;
				}
				break;
			case 20:
			case 21:
			case 37:
				if ( !inven.CheckEmptyInven(count) ) {
					return -1;
				}
				if ( !inven.CheckEmptyPet(count) ) {
					return -2;
				}
				break;
			default:
				// Other category 4 items need a free slot only when inven.GetBundle returns 0 for
				// the code.
				if ( inven.GetBundle(post.ItemCode) == 0 && !inven.CheckEmptyInven(count) ) {
					return -1;
				}
				break;
			}
			break;
		case 1:
		case 2:
		case 3:
			if ( !inven.CheckEmptyInven(count) ) {
				return -1;
			}
			break;
		case 6:
			int special = Util.GetType(post.ItemCode);
			// Only a Util.GetType of 3 needs pet space; categories not listed always return 1.
			if ( special == 3 ) {
				if ( !inven.CheckEmptyPet(count) ) {
					return -2;
				}
			}
			break;
		}
		return 1;
	}

	public void LoadList ( int state ) {
		PostListProtocol protocol = ProtocolFactory.Create(144) as PostListProtocol;
		protocol.State = state;
		protocol.SetListener(() => {
			Loaded[state] = 2;
			SceneController.Instance.RefreshView();
		});
		GameNetwork.Instance.SendProtocol(protocol);
	}

	public void InputList ( int state, System.Collections.Generic.List<CPostInfo> items, int totalCount ) {
		TotalCounts[state] = totalCount;
		PostData[state].Clear();
		PostData[state].AddRange(items);
	}

	/// <summary>
	/// index must still point at the same entry when the reply arrives: on success that position is
	/// removed and the total lowered by one, and a failed result changes nothing.
	/// </summary>
	public void ReceivePost ( int state, int index ) {
		ReceivePostProtocol protocol = ProtocolFactory.Create(145) as ReceivePostProtocol;
		protocol.State = state;
		protocol.PostID = PostData[state][index].ID;
		protocol.SetListener(
			() => {
				if ( protocol.Result == 0 ) {
					TotalCounts[state] -= 1;
					PostData[state].RemoveAt(index);
					SceneController.Instance.RefreshView();
				}
			}
		);
		GameNetwork.Instance.SendProtocol(protocol);
	}
}
