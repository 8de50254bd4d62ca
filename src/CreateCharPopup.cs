/*
 * Popup for naming a new character: it checks the typed name, sends a creation request, and closes
 * with RESULT_CREATED or RESULT_EXIT depending on the server's answer. It can also build random
 * names from fixed-width rows of a byte table loaded from an asset bundle, with the row layout per
 * category read from an XML description loaded on first use.
 */
using UnityEngine;
using UnityEngine.UI;

using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using AssetBundles;

public class CreateCharPopup : BasePopup
{
	public const string PATH = "prefabs/popup/edittext/create_char_popup";

	public const int LIMIT_COUNT = 6;
	public const int RESULT_CREATED = 0;
	public const int RESULT_EXIT = 1;

	[Header("Elements")]
	public InputField EtName;
	public Button BtnRandom;
	public Button BtnCreate;
	public Button BtnCancel;

	private int nCharClass;
	public long CharID { get; private set; }

	public CreateCharPopup()
		: base(PATH)
	{

	}

	private Dictionary<int, DataFormat> _DataFormats;
	private byte[] _Data;

	#region Unity Event
	protected override void Awake()
	{
		base.Awake();

		BtnCreate.onClick.AddListener(_DoCreate);
		BtnCancel.onClick.AddListener(() => { _ClosePopup(RESULT_EXIT); });

		// The random-name button is hidden here, so _CreateRandomNickname runs only if the button
		// is shown again or the method is called directly.
		BtnRandom.gameObject.SetActive(false);
		BtnRandom.onClick.AddListener(_CreateRandomNickname);		
	}
	#endregion

	private void _LoadNickNameData()
	{
		_Data = AssetBundleManager.LoadAssetSync<TextAsset>(Bundles.Name(Bundles.TYPE.FORCE), "nickname_data").bytes;

		_DataFormats = new Dictionary<int, DataFormat>();
		XmlSerializer serializer = new XmlSerializer(typeof(DataFormats));
		Stream stream = new MemoryStream(AssetBundleManager.LoadAssetSync<TextAsset>(Bundles.Name(Bundles.TYPE.FORCE), "nickname_formats").bytes);
		DataFormats formats = (DataFormats)serializer.Deserialize(stream);
		stream.Close();

		int nCount = formats.Formats.Count;
		for(int i = 0; i < nCount; ++i)
		{
			int category = formats.Formats[i].Category;
			_DataFormats[category] = formats.Formats[i];
		}
	}

	public void _CreateRandomNickname()
	{
		if(_DataFormats == null)	_LoadNickNameData();

		string nickName = string.Empty;
		// Keeps drawing pairs of parts until the combined name has 1 to LIMIT_COUNT (6)
		// characters.
		while(nickName.Length <= 0 || nickName.Length > LIMIT_COUNT)
		{
			if(nCharClass == 1)
				nickName = _GetRandomData(_DataFormats[1]) + _GetRandomData(_DataFormats[2]);
			else
				nickName = _GetRandomData(_DataFormats[1]) + _GetRandomData(_DataFormats[2]);
		}

		EtName.text = nickName;
	}

	private string _GetRandomData(DataFormat format)
	{
		int count = format.Count;
		// Picks one fixed-size row: with StartOffset 100, RowSize 12 and random row 3, bytes 136
		// to 147 are decoded as UTF text.
		int offset = format.StartOffset + format.RowSize * Util.Rand(0, count);
		int len = format.RowSize;

		byte[] copy = new byte[len];
		Util.ArrayCopy(_Data, offset, copy, len);
		return ByteUtil.ToUTFString(copy);
	}

	public void SetCharClass(int classIndex)
	{
		// Example: class index 0 gives 1, and class index 2 gives 7.
		nCharClass = classIndex * 3 + 1;
	}

	public void _DoCreate()
	{
		string nickName = EtName.text.Trim();
		// Names shorter than two characters after trimming are ignored without any message.
		if(nickName.Length < 2)
		{
			return;
		}

		CreateCharProtocol protocol = (CreateCharProtocol)ProtocolFactory.Create(3);
		protocol.ClassIndex = nCharClass;
		protocol.Name = nickName;
		protocol.SetListener(() =>
		{
			CharID = protocol.CharID;
			_OnCreateResult(protocol.Result);
		});

		Singleton<GameNetwork>.Instance.SendProtocol(protocol);
	}

	private void _OnCreateResult(int result)
	{
		switch(result)
		{
		case 0:
			_ClosePopup(RESULT_CREATED);
			break;
		// Results -1 to -3 show one alert and close with RESULT_EXIT; any other nonzero result
		// leaves the popup open.
		case -3:
		case -2:
		case -1:

			BasePopup popup = PopupController.Instance.AppendPopup("prefabs/popup/common/alert_popup");
			{
				popup.SetDescription(Lean.LeanLocalization.GetText("DT_POPUP_137_DESC"));
			}

			_ClosePopup(RESULT_EXIT);
			break;
		}
	}

	private void OnDestroy()
	{
		_Data = null;
		_DataFormats = null;
	}
}
