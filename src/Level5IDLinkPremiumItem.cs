/// <summary>
/// プレミアムアイテム購入で使用したデータ.
/// </summary>
public class Level5IDLinkPremiumItem {
	internal int ID;					// ID.
	internal string ProductID;			// 物理ID.
	internal string Name;				// 名前.
	internal string Description;		// 説明.
	internal int PriceTier;				// プライスティア.
	internal int Price;					// プレミアムポイント.
	internal int Quantity;				// 数量.
	internal int FreeQuantity;			// 無料のプレミアムポイント.
	internal int BonusItemID;			// ボーナスのアイテムID.
	internal int BonusItemQuantity;		// ボーナスのアイテム数.
	internal int Seq;					// 表示順.
	internal string ImageID;			// 画像のID.

	/// <summary>
	/// 初期化.
	/// </summary>
	internal void Init( PremiumItemData premiumItem ) {

		// Copies each field of the source item one to one with no checks or conversion, so calling
		// Init again overwrites every value; a null argument throws on the first read.
		this.ID					= premiumItem.id;
		this.ProductID			= premiumItem.product_id;
		this.Name				= premiumItem.name;
		this.Description		= premiumItem.description;
		this.PriceTier			= premiumItem.price_tier;
		this.Price				= premiumItem.price;
		this.Quantity			= premiumItem.quantity;
		this.FreeQuantity		= premiumItem.free_quantity;
		this.BonusItemID		= premiumItem.bonus_item_id;
		this.BonusItemQuantity	= premiumItem.bonus_item_quantity;
		// Seq is stored as given; no sorting happens here.
		this.Seq				= premiumItem.seq;
		this.ImageID			= premiumItem.image_id;
	}
}
