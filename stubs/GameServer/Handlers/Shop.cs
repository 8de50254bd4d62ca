// Stand-in for the game's servers: the game server's shop handlers (Buy 123 from the potion shop
// and the seed shop, VipDailyReward 182, SpecialStoreBuy 190 from a special store offer).
using System;
using System.Collections.Generic;
using Lidgren.Network;
using server;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		// Shop tables (DataCate.SHOP, DataCate.SEEDSHOP) and their columns (DataOffset.SHOP_*, SEEDSHOP_*).
		private const int CATE_SHOP = 11;
		private const int CATE_SEEDSHOP = 40;
		private const int SHOP_ITEM = 0;
		private const int SHOP_COST = 2;
		private const int SEEDSHOP_ITEM = 0;
		private const int SEEDSHOP_BUNDLE = 1;
		private const int SEEDSHOP_COST = 2;
		private const int SEEDSHOP_COST_TYPE = 5;

		// CSeedShopItemInfo's cost types: seed and gold are paid in game; the others are money, paid
		// only through the store (billing), never through this request.
		// VIP daily rewards (DataCate.VIP, DataType.VIP_DAILY_REWARD): level, item code, count.
		private const int CATE_VIP = 32;
		private const int VIP_DAILY_REWARD = 2;
		private const int VIP_LEVEL = 0;
		private const int VIP_REWARD_CODE = 1;
		private const int VIP_REWARD_VALUE = 2;

		// Special store rows (DataType.SHOP_SPECIAL): column 0 the chance, then item, count and seed
		// cost of each of the two offers (CSpecialStoreItemInfo).
		private const int SHOP_SPECIAL = 0;
		private const int SPECIAL_STORE_ITEMCODE = 1;
		private const int SPECIAL_STORE_ITEMCOUNT = 2;
		private const int SPECIAL_STORE_ITEMCOST = 3;
		private const int SPECIAL_STORE_OFFERS = 2;

		// SpecialStoreBuyProtocol's reward types.
		private const int SPECIAL_EQUIP = 1;
		private const int SPECIAL_FUNC = 2;
		private const int SPECIAL_PET = 3;

		/// <summary>The special stores on offer: store id -> (character, store code).</summary>
		private static readonly Dictionary<long, KeyValuePair<long, int>> _SpecialStores = new Dictionary<long, KeyValuePair<long, int>>();

		private const int COST_SEED = 0;
		private const int COST_GOLD = 1;

		// BuyProtocol's item categories.
		private const int BUY_EQUIP = 1;
		private const int BUY_FUNC = 2;
		private const int BUY_PET = 3;

		private static readonly bool _ShopRegistered = _RegisterShop();

		private static bool _RegisterShop()
		{
			Register(ProtocolGameServer.SHOP_BUY, _Buy);
			Register(ProtocolGameServer.VIP_DAILY_REWARD, _VipDailyReward);
			Register(ProtocolGameServer.SPECIAL_STORE_BUY, _SpecialStoreBuy);
			return true;
		}

		/// <summary>
		/// Code (a shop or seed shop row), Count: the cost is taken and the row's item given. Reply:
		/// seed, gold, emerald, guild medal after the purchase, then each item given with its category.
		/// Too little gold or seed, or a row priced in money, fails.
		/// </summary>
		private static void _Buy(Request req)
		{
			GameChar gameChar = req.Char;
			CharInfo info = gameChar.Info;
			int code = req.In.ReadInt32();
			int count = Math.Max(1, req.In.ReadInt32());
			int cate = GameData.Category(code);
			int itemCode;
			int bundle;
			int costType;
			int cost;
			if (cate == CATE_SHOP)
			{
				itemCode = GameData.Get(code, SHOP_ITEM);
				bundle = count;
				costType = COST_GOLD;
				cost = GameData.Get(code, SHOP_COST) * count;
			}
			else if (cate == CATE_SEEDSHOP)
			{
				itemCode = GameData.Get(code, SEEDSHOP_ITEM);
				bundle = Math.Max(1, GameData.Get(code, SEEDSHOP_BUNDLE));
				costType = GameData.Get(code, SEEDSHOP_COST_TYPE);
				cost = GameData.Get(code, SEEDSHOP_COST);
			}
			else
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			if (itemCode == 0 || cost <= 0
				|| (costType == COST_GOLD && info.Money < cost)
				|| (costType == COST_SEED && info.Seed < cost)
				|| (costType != COST_GOLD && costType != COST_SEED))
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			if (costType == COST_GOLD)
			{
				info.Money -= cost;
				info.UseGold += cost;
			}
			else
			{
				info.Seed -= cost;
				info.UseSeed += cost;
			}

			req.Out.Write(info.Seed);
			req.Out.Write(info.Money);
			req.Out.Write(info.Emerald);
			req.Out.Write(gameChar.GuildMedal);
			int itemCate = GameData.Category(itemCode);
			if (itemCate == CATE_FUNC)
			{
				AddFunc(gameChar, itemCode, bundle);
				FuncItem given = new FuncItem();
				given.CharIdx = info.CharIdx;
				given.Code = itemCode;
				given.cnt = bundle;
				req.Out.Write(1);
				req.Out.Write(BUY_FUNC);
				req.Out.WriteAllProperties(given);
			}
			else if (itemCate >= CATE_EQUIP && itemCate <= CATE_AVATAR)
			{
				req.Out.Write(bundle);
				for (int i = 0; i < bundle; i++)
				{
					req.Out.Write(BUY_EQUIP);
					req.Out.WriteAllProperties(AddEquip(gameChar, itemCode));
				}
			}
			else if (itemCate == CATE_UNIT)
			{
				req.Out.Write(bundle);
				for (int i = 0; i < bundle; i++)
				{
					req.Out.Write(BUY_PET);
					req.Out.WriteAllProperties(AddPet(gameChar, itemCode));
				}
			}
			else
				req.Out.Write(0);
		}

		/// <summary>
		/// Nothing asked: the daily rewards of the character's VIP level go to its mailbox, once a
		/// day; a character with none waiting fails. Nothing back.
		/// </summary>
		private static void _VipDailyReward(Request req)
		{
			GameChar gameChar = req.Char;
			PaymentInfo payment = gameChar.PaymentInfo;
			if (payment.VipLevel <= 0 || payment.DailyReward != 1)
			{
				req.Fail(GameProtocolResult.FAIL);
				return;
			}
			payment.DailyReward = 0;
			for (int no = 0, count = GameData.Count(CATE_VIP, VIP_DAILY_REWARD); no < count; no++)
			{
				if (GameData.Get(CATE_VIP, VIP_DAILY_REWARD, no, VIP_LEVEL) != payment.VipLevel)
					continue;
				PostInfo post = new PostInfo();
				post.Idx = Accounts.NextItemIdx();
				post.CharIdx = gameChar.Info.CharIdx;
				post.Code = GameData.Get(CATE_VIP, VIP_DAILY_REWARD, no, VIP_REWARD_CODE);
				post.Cnt = GameData.Get(CATE_VIP, VIP_DAILY_REWARD, no, VIP_REWARD_VALUE);
				post.RegTime = DateTime.Now;
				post.AddOption = string.Empty;
				gameChar.MailMap.Add(post.Idx, post);
				gameChar.Info.Post = 1;
			}
		}

		/// <summary>Offers the character the special store of that code (a row of the special store table): its store id.</summary>
		public static long OfferSpecialStore(GameChar gameChar, int code)
		{
			long id = Accounts.NextItemIdx();
			lock (_SpecialStores)
				_SpecialStores[id] = new KeyValuePair<long, int>(gameChar.Info.CharIdx, code);
			return id;
		}

		/// <summary>
		/// StoreID, Type (which of the store's two offers): the offer's seeds are taken and its item
		/// given; the store closes. Reply: seed after, the reward type and the item. A store not
		/// offered to the character, or too few seeds, fails.
		/// </summary>
		private static void _SpecialStoreBuy(Request req)
		{
			GameChar gameChar = req.Char;
			CharInfo info = gameChar.Info;
			long storeID = req.In.ReadInt64();
			int type = req.In.ReadInt32();
			KeyValuePair<long, int> store;
			lock (_SpecialStores)
			{
				if (!_SpecialStores.TryGetValue(storeID, out store) || store.Key != info.CharIdx || type < 0 || type >= SPECIAL_STORE_OFFERS)
				{
					req.Fail(GameProtocolResult.FAIL);
					return;
				}
				int itemCode = GameData.Get(store.Value, SPECIAL_STORE_ITEMCODE + type * 3);
				int count = Math.Max(1, GameData.Get(store.Value, SPECIAL_STORE_ITEMCOUNT + type * 3));
				int cost = GameData.Get(store.Value, SPECIAL_STORE_ITEMCOST + type * 3);
				int itemCate = GameData.Category(itemCode);
				if (itemCode == 0 || info.Seed < cost || (itemCate != CATE_FUNC && itemCate != CATE_UNIT && (itemCate < CATE_EQUIP || itemCate > CATE_AVATAR)))
				{
					req.Fail(GameProtocolResult.FAIL);
					return;
				}
				_SpecialStores.Remove(storeID);
				info.Seed -= cost;
				info.UseSeed += cost;
				req.Out.Write(info.Seed);
				if (itemCate == CATE_FUNC)
				{
					AddFunc(gameChar, itemCode, count);
					FuncItem given = new FuncItem();
					given.CharIdx = info.CharIdx;
					given.Code = itemCode;
					given.cnt = count;
					req.Out.Write(SPECIAL_FUNC);
					req.Out.WriteAllProperties(given);
				}
				else if (itemCate == CATE_UNIT)
				{
					req.Out.Write(SPECIAL_PET);
					req.Out.WriteAllProperties(AddPet(gameChar, itemCode));
				}
				else
				{
					req.Out.Write(SPECIAL_EQUIP);
					req.Out.WriteAllProperties(AddEquip(gameChar, itemCode));
				}
			}
		}
	}
}
