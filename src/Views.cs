/*
 * Builds every prefab and scene as a GameObject tree in code, keyed by the exact string its
 * callers load by, such as the "GUI/Dialogs/MessageBox" path that GameManager.ShowMessageBox opens
 * through OnShowDialog. Small helpers make a node, add one component, label or image to it, and
 * wire button clicks as persistent listeners found by method name. Dialog adds a Close button to
 * the dialogs built with it, and Sounds gives a scene its clip set from SOUNDS. The two table
 * scenes place their seat hubs from fixed coordinate tables. Program hands All to the engine
 * before it loads the Init scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;

/// <summary>
/// The game's prefabs and scenes, each built as a GameObject tree in its plainest working form: the
/// real components with the fields their code uses, buttons wired to their handlers and the designer
/// data. A scene's children are its root objects. The screen is 1280 x 720, centred on the origin.
/// </summary>
public static class Views
{
    /// <summary>
    /// Each value is a factory, so every lookup builds a fresh tree. The keys must match the
    /// strings callers pass, such as the path GameManager.OnShowDialog hands to Resources.Load, or
    /// the scene name given to LoadScene. Info is generic and needs both its type argument and a
    /// node name, so its two entries are wrapped in lambdas.
    /// </summary>
    public static readonly Dictionary<string, Func<GameObject>> All = new Dictionary<string, Func<GameObject>>
    {
        { "Init", Init },
        { "Home", Home },
        { "PK", PK },
        { "JB", JB },
        { "GUI/Dialogs/DailyReward", DailyRewardDialog },
        { "GUI/Dialogs/MessageBox", MessageBoxDialog },
        { "GUI/Dialogs/UserInfo", () => Info<UserInfoDialog>("UserInfo") },
        { "GUI/Dialogs/OtherInfo", () => Info<OtherInfoDialog>("OtherInfo") },
        { "GUI/Dialogs/Avatar", AvatarDialogView },
        { "GUI/Dialogs/Rank", RankDialogView },
        { "GUI/MiniGame/Wheel", WheelDialogView },
        { "GUI/Dialogs/iAP", ShopDialogView },
        { "GUI/Game/PK/BuyIn", BuyInDialog },
        { "GUI/Game/PK/Menu", MenuDialog },
        { "GUI/Game/PK/CardType", CardTypeDialog },
        { "GUI/Game/PK/Chest", ChestDialogView },
    };

    /// <summary>
    /// Sounds loads one clip per name from "Sounds/&lt;name&gt;", in this order. SoundBase.GetClip
    /// compares with EndsWith("/" + name), so OnPlaySound("FOLD") matches a clip named
    /// "Sounds/FOLD" but not one named just "FOLD".
    /// </summary>
    static readonly string[] SOUNDS = { "BT", "TURN", "CHECK", "CALL", "RAISE", "ALLIN", "FOLD" };

    /// <summary>
    /// With a null parent the node is a root, which is how dialog and item templates are built. x
    /// and y are local offsets from the parent: a child at y 150 under a parent at y 300 sits at
    /// 450. Nodes built inactive are shown later by the component that owns them.
    /// </summary>
    static GameObject Node(string name, Transform parent = null, bool active = true, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the added component, not the node, so callers reach the object through .gameObject
    /// or .transform.
    /// </summary>
    static T Part<T>(string name, Transform parent = null, bool active = true, float x = 0, float y = 0) where T : Component
    {
        return Node(name, parent, active, x, y).AddComponent<T>();
    }

    /// <summary>
    /// Text defaults to empty, so runtime code fills most labels; the few fixed texts are banners
    /// and captions.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        Text label = Part<Text>(name, parent, active);
        label.text = text;
        return label;
    }

    static Image Picture(string name, Transform parent, Sprite sprite = null, bool active = true)
    {
        Image image = Part<Image>(name, parent, active);
        image.sprite = sprite;
        return image;
    }

    /// <summary>
    /// The listener is stored by method name, so most callers pass nameof to keep it in step with
    /// the handler. Home builds its names as "OnClick" + label, and nameof cannot check those.
    /// </summary>
    static Button Press(GameObject go, UnityEngine.Object target, string method)
    {
        Button button = go.AddComponent<Button>();
        button.onClick.AddPersistentListener(target, method);
        return button;
    }

    /// <summary>
    /// Makes a fresh active child node, then wires it as a button through the overload above.
    /// </summary>
    static Button Press(string name, Transform parent, UnityEngine.Object target, string method, float x = 0, float y = 0)
    {
        return Press(Node(name, parent, true, x, y), target, method);
    }

    /// <summary>
    /// Placeholder art made in code: a blank sprite with that name.
    /// </summary>
    static Sprite Art(string name)
    {
        // A 1x1 texture, a rect covering the whole of it, a centred pivot and 100 pixels per unit.
        // The texture carries the name, so sprites such as the status badges and chest icons can
        // be told apart by it.
        return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 100f);
    }

    /// <summary>
    /// The node is named after the sound type, e.g. "SoundHome". A clip missing from Resources is
    /// added as null, and GetClip skips null entries.
    /// </summary>
    static T Sounds<T>(Transform scene) where T : SoundBase
    {
        T sounds = Part<T>(typeof(T).Name, scene);
        sounds.clips = new List<AudioClip>();
        foreach (string sound in SOUNDS)
        {
            sounds.clips.Add(Resources.Load<AudioClip>("Sounds/" + sound));
        }
        return sounds;
    }

    /// <summary>
    /// The Close button sits at (600, 320), near the top-right of the 1280 x 720 screen, whose half
    /// sizes are 640 and 360. It is the dialog's first child, and WheelDialogView relies on that
    /// order through GetChild(0).
    /// </summary>
    static T Dialog<T>(string name) where T : BaseDialog
    {
        T dialog = Part<T>(name);
        Press("Close", dialog.transform, dialog, nameof(BaseDialog.OnCloseDialog), 600, 320);
        return dialog;
    }

    /// <summary>
    /// The Image sits on the card's own object, and the shade child starts hidden.
    /// </summary>
    static Card CardSlot(string name, Transform parent, float x = 0)
    {
        Card card = Part<Card>(name, parent, true, x);
        card.img = card.gameObject.AddComponent<Image>();
        card.panelEmpty = Node(name + "Shade", card.transform, false);
        return card;
    }

    /// <summary>
    /// GameManager is built here with its notification and loading parts filled in.
    /// MonoSingleton.Instance therefore finds this object instead of making a bare one with null
    /// fields, and GameManager.Awake keeps it across scenes. Loading starts inactive until
    /// OnShowLoading(true) turns it on.
    /// </summary>
    static GameObject Init()
    {
        Transform scene = Node("Init").transform;
        InitScene init = Part<InitScene>("InitScene", scene);
        Press("PlayNow", init.transform, init, nameof(InitScene.OnClickPlayNow), 0, -100);
        Press("Facebook", init.transform, init, nameof(InitScene.OnClickFb), 0, -200);

        GameManager manager = Part<GameManager>("GameManager", scene);
        manager.notification = Part<Notification>("Notification", manager.transform, true, 0, 300);
        manager.notification.panel = Node("NotificationPanel", manager.notification.transform, true, 0, 150).transform;
        manager.notification.txtContent = Label("Notice", manager.notification.panel);
        manager.loading = Part<Loading>("Loading", manager.transform, false);
        Label("LoadingText", manager.loading.transform, "Loading...");

        Part<FacebookScript>("FacebookScript", scene).InviteLink = "https://play.google.com/store/apps/details?id=com.example.pokeroffline";
        return scene.gameObject;
    }

    /// <summary>
    /// Each name in the list gets a button calling "OnClick" + name, e.g. "Wheel" calls
    /// OnClickWheel, so every name needs a handler with that exact spelling on HomeScene. PlayNow
    /// and CommingSoon use names that don't follow that pattern, so they are wired on their own.
    /// </summary>
    static GameObject Home()
    {
        Transform scene = Node("Home").transform;
        HomeScene home = Part<HomeScene>("HomeScene", scene);
        home.txtNickName = Label("NickName", home.transform);
        home.txtMoney = Label("Money", home.transform);
        home.avatar = Picture("Avatar", home.transform);
        string[] buttons = { "Info", "Rank", "Mail", "Gift", "Video", "TestVideo", "Friend", "Share", "Wheel", "Shop" };
        foreach (string button in buttons)
        {
            Press(button, home.transform, home, "OnClick" + button);
        }
        Press("PlayNow", home.transform, home, nameof(HomeScene.OnPlayNow));
        Press("CommingSoon", home.transform, home, nameof(HomeScene.OnCommingSoon));
        Sounds<SoundHome>(scene);
        return scene.gameObject;
    }

    /// <summary>
    /// The row is a root template with no parent, assigned to the dialog's item field. Its today
    /// and received markers are plain labels.
    /// </summary>
    static GameObject DailyRewardDialog()
    {
        DailyRewardItem item = Part<DailyRewardItem>("Day");
        item.txtDay = Label("DayName", item.transform);
        item.txtMoney = Label("DayGold", item.transform);
        item.panelHighLight = Label("Today", item.transform, "today").gameObject;
        item.panelRecive = Label("Received", item.transform, "received").gameObject;

        DailyReward dialog = Dialog<DailyReward>("DailyReward");
        dialog.panel = dialog.transform;
        dialog.panelDaily = Node("Days", dialog.transform).transform;
        dialog.item = item;
        dialog.listItem = new List<DailyRewardItem>();
        dialog.datas = new List<DailyReward.DailyData>();
        // CheckDailyReward.GetCoin loads this dialog and reads datas[IndexDay], where IndexDay
        // runs 0..6 by its DAYS of 7. The list therefore needs at least seven entries; for example
        // IndexDay 6 gives 100000. The stored day number is one-based (i + 1), while the index
        // used to read it is zero-based.
        long[] gold = { 5000, 10000, 15000, 20000, 30000, 50000, 100000 };
        for (int i = 0; i < gold.Length; i++)
        {
            dialog.datas.Add(new DailyReward.DailyData { day = i + 1, money = gold[i] });
        }
        // The handler name is spelled OnClickRecive on DailyReward, and nameof keeps this wiring
        // in step with it.
        Press("Recive", dialog.transform, dialog, nameof(DailyReward.OnClickRecive));
        return dialog.gameObject;
    }

    /// <summary>
    /// Yes is wired to OnClickOK as well, so OK and Yes both close the box and then run the
    /// callback. ParseData then shows either OK alone, or Yes and No.
    /// </summary>
    static GameObject MessageBoxDialog()
    {
        MessageBox box = Part<MessageBox>("MessageBox");
        box.txtTitle = Label("Title", box.transform);
        box.txtContent = Label("Content", box.transform);
        box.btnOK = Press("OK", box.transform, box, nameof(MessageBox.OnClickOK)).gameObject;
        box.btnYes = Press("Yes", box.transform, box, nameof(MessageBox.OnClickOK)).gameObject;
        box.btnNo = Press("No", box.transform, box, nameof(MessageBox.OnClickNo)).gameObject;
        return box.gameObject;
    }

    /// <summary>
    /// One builder serves both info dialogs. The is-check on the built instance gives only
    /// UserInfoDialog the avatar button.
    /// </summary>
    static GameObject Info<T>(string name) where T : InfoDialog
    {
        T dialog = Dialog<T>(name);
        dialog.txtNickName = Label("NickName", dialog.transform);
        dialog.imgAvartar = Picture("Avatar", dialog.transform);
        dialog.txtMoney = Label("Money", dialog.transform);
        dialog.txtLevel = Label("Level", dialog.transform);
        dialog.txtTotalMatch = Label("TotalMatch", dialog.transform);
        if (dialog is UserInfoDialog)
        {
            Press("Avatar", dialog.transform, dialog, nameof(UserInfoDialog.OnClickAvatar));
        }
        return dialog.gameObject;
    }

    /// <summary>
    /// The avatar template is a root object holding both its Image and its Toggle. The ToggleGroup
    /// sits on the panel assigned to the dialog's panel field.
    /// </summary>
    static GameObject AvatarDialogView()
    {
        AvatarItem item = Part<AvatarItem>("AvatarItem");
        item.avatar = item.gameObject.AddComponent<Image>();
        item.toggle = item.gameObject.AddComponent<Toggle>();

        AvatarDialog dialog = Dialog<AvatarDialog>("Avatar");
        dialog.avatarPrefab = item;
        dialog.panel = Node("Avatars", dialog.transform).transform;
        dialog.toggleGroup = dialog.panel.gameObject.AddComponent<ToggleGroup>();
        Press("OK", dialog.transform, dialog, nameof(AvatarDialog.OnClickOK));
        return dialog.gameObject;
    }

    static GameObject RankDialogView()
    {
        RankItem item = Part<RankItem>("Row");
        item.txtIndex = Label("Rank", item.transform);
        item.avatar = Picture("RowAvatar", item.transform);
        item.txtName = Label("Name", item.transform);
        item.txtMoney = Label("Gold", item.transform);

        RankDialog dialog = Dialog<RankDialog>("Rank");
        dialog.panel = dialog.transform;
        dialog.panelRank = Node("Rows", dialog.transform).transform;
        dialog.gridBaseHeight = 50;
        dialog.gridRowHeight = 100;
        dialog.item = item;
        dialog.datas = new List<RankDialog.RankData>();
        dialog.listItem = new List<RankItem>();
        dialog.btnFB = Press("Facebook", dialog.transform, dialog, nameof(RankDialog.OnClickFacebook)).gameObject;
        return dialog.gameObject;
    }

    static GameObject WheelDialogView()
    {
        WheelDialog dialog = Dialog<WheelDialog>("Wheel");
        // There are eight slots, one label per ratio, and totalItem is set from ratios.Length so
        // the circle's count and wheelItemList stay the same size.
        float[] ratios = { 2f, 0f, 1f, 0.5f, 3f, 0f, 1.5f, 5f };
        dialog.circle = Part<WheelCircle>("Circle", dialog.transform);
        dialog.circle.totalItem = ratios.Length;
        dialog.wheelItemList = new List<WheelDialog.WheelItem>();
        for (int i = 0; i < ratios.Length; i++)
        {
            dialog.wheelItemList.Add(new WheelDialog.WheelItem { ratio = ratios[i], txtValue = Label("Slot" + i, dialog.circle.transform) });
        }
        dialog.minMoney = 100;
        dialog.slider = Part<Slider>("Bet", dialog.transform);
        dialog.txtMoney = Label("BetGold", dialog.transform);
        dialog.spinButton = Press("Spin", dialog.transform, dialog, nameof(WheelDialog.OnClickSpin));
        // GetChild(0) is the Close button that Dialog added first. Adding any child to the dialog
        // before it would make this pick the wrong object.
        dialog.closeButton = dialog.transform.GetChild(0).GetComponent<Button>();
        return dialog.gameObject;
    }

    static GameObject ShopDialogView()
    {
        iAPDialog dialog = Dialog<iAPDialog>("Shop");
        Label("ShopTitle", dialog.transform, "Shop");
        return dialog.gameObject;
    }

    static GameObject BuyInDialog()
    {
        PKBuyin dialog = Dialog<PKBuyin>("BuyIn");
        dialog.txtMin = Label("Min", dialog.transform);
        dialog.txtMax = Label("Max", dialog.transform);
        dialog.slider = Part<Slider>("Amount", dialog.transform);
        // The slider reports each value change to PKBuyin.OnChange, which is wired by name like
        // the buttons.
        dialog.slider.onValueChanged.AddPersistentListener(dialog, nameof(PKBuyin.OnChange));
        dialog.txtMoney = Label("BuyInGold", dialog.transform);
        Press("BuyIn", dialog.transform, dialog, nameof(PKBuyin.OnBuyIn));
        return dialog.gameObject;
    }

    /// <summary>
    /// Menu is built with Part, not Dialog, so it gets no corner Close button. Its own Close sits
    /// inside MenuPanel, which starts at y 710.
    /// </summary>
    static GameObject MenuDialog()
    {
        PokerMenuDialog dialog = Part<PokerMenuDialog>("Menu");
        dialog.panel = Node("MenuPanel", dialog.transform, true, 0, 710).transform;
        Press("Home", dialog.panel, dialog, nameof(PokerMenuDialog.OnClickHome));
        Press("Help", dialog.panel, dialog, nameof(PokerMenuDialog.OnClickHelp));
        Press("CardType", dialog.panel, dialog, nameof(PokerMenuDialog.OnClickCardType));
        Press("Close", dialog.panel, dialog, nameof(BaseDialog.OnCloseDialog));
        return dialog.gameObject;
    }

    /// <summary>
    /// Also built without Dialog. The panel starts at x -1200, and its Close button lives inside
    /// that panel.
    /// </summary>
    static GameObject CardTypeDialog()
    {
        PokerCardTypeDialog dialog = Part<PokerCardTypeDialog>("CardType");
        dialog.panel = Node("CardTypePanel", dialog.transform, true, -1200).transform;
        // The caption lists poker hands from highest to lowest, with the spellings kept as
        // written.
        Label("CardTypes", dialog.panel, "Royal Flush > Straight Flush > Four of a kind > Full House > Flush > Straight > Three of a kind > Two pairs > One pairs > Hight card");
        Press("Close", dialog.panel, dialog, nameof(BaseDialog.OnCloseDialog));
        return dialog.gameObject;
    }

    static GameObject ChestDialogView()
    {
        ChestItem item = Part<ChestItem>("ChestRow");
        item.txtName = Label("ChestName", item.transform);
        item.txtGold = Label("ChestGold", item.transform);
        item.txtTxtTime = Label("ChestTime", item.transform);
        item.imgIcon = Picture("ChestIcon", item.transform);
        item.panelHighLight = Label("ChestComplete", item.transform, "complete", false).gameObject;
        Press("Reward", item.transform, item, nameof(ChestItem.OnClickReward));

        ChestDialog dialog = Dialog<ChestDialog>("Chest");
        dialog.chestItem = item;
        dialog.rect = (RectTransform)Node("Chests", dialog.transform).transform;
        dialog.icons = new List<ChestDialog.ChestIcon>();
        // Each ChestType value gets one icon entry whose sprite is named "Chest/" plus the value's
        // name, e.g. "Chest/CHEST_1" for the time chest.
        foreach (ChestType type in Enum.GetValues(typeof(ChestType)))
        {
            dialog.icons.Add(new ChestDialog.ChestIcon { type = type, icon = Art("Chest/" + type) });
        }
        return dialog.gameObject;
    }

    /// <summary>
    /// Six seats, with index 0 at the bottom centre as the main player's seat. The rest go left, up
    /// across the top and down the right. The table's length sets how many hubs PK builds.
    /// </summary>
    static readonly Vector2[] PK_SEATS = { new Vector2(0, -250), new Vector2(-450, -120), new Vector2(-450, 150), new Vector2(0, 250), new Vector2(450, 150), new Vector2(450, -120) };

    static GameObject PK()
    {
        Transform scene = Node("PK").transform;
        PokerScene pokerScene = Part<PokerScene>("PokerScene", scene);
        Press("Menu", pokerScene.transform, pokerScene, nameof(PokerScene.OnClickMenu), -600, 320);
        Part<PokerTable>("PokerTable", scene);

        // The chip and card-back templates are root objects shared by all seats. Every seat's bet
        // part takes the same chip template.
        GameObject chip = Picture("ChipItem", null, Art("chip")).gameObject;
        GameObject cardBack = Picture("CardBack", null, Art("CardBack")).gameObject;

        PokerManager manager = Part<PokerManager>("PokerManager", scene);
        manager.chip = chip;
        manager.cardCommunity = Part<PKCommunityCard>("Community", manager.transform);
        manager.cardCommunity.trans = manager.cardCommunity.transform;
        // The board card is a root template, not a child of the manager, and is assigned as the
        // community card prefab.
        CardCommunity communityCard = Part<CardCommunity>("Board");
        communityCard.img = communityCard.gameObject.AddComponent<Image>();
        communityCard.canvas = communityCard.gameObject.AddComponent<Canvas>();
        communityCard.panelEmpty = Node("BoardShade", communityCard.transform, false);
        manager.cardCommunity.card = communityCard;
        manager.pots = Part<PKPots>("Pots", manager.transform, true, 0, 90);
        manager.pots.transPots = manager.pots.transform;
        manager.pots.pots = new List<PKPotItem>();
        manager.pots.item = Part<PKPotItem>("Pot");
        manager.pots.item.txtMoney = manager.pots.item.gameObject.AddComponent<Text>();
        manager.panelWin = Label("Win", manager.transform, "WIN", false).gameObject;
        manager.hubs = new List<PKHub>();
        for (int i = 0; i < PK_SEATS.Length; i++)
        {
            manager.hubs.Add(PKSeat(i, manager.transform, chip, cardBack));
        }

        Part<SpawnPool>("Chip", scene);
        // The chest sits at (560, 250), near the top-right, and its button is on the chest object
        // itself. Its ready label starts hidden.
        Chest chest = Part<Chest>("Chest", scene, true, 560, 250);
        Press(chest.gameObject, chest, nameof(Chest.OnClickOpenChest));
        chest.panelHighLight = Label("ChestReady", chest.transform, "ready", false).gameObject;
        Sounds<SoundPK>(scene);
        return scene.gameObject;
    }

    /// <summary>
    /// Builds one seat hub. Seat 0 gets PKMainHub, and later steps add its hole cards, hand-type
    /// label and controls; other seats show one card-back image instead. The seat's panel starts
    /// inactive with all its parts inside it.
    /// </summary>
    static PKHub PKSeat(int i, Transform parent, GameObject chip, GameObject cardBack)
    {
        GameObject seat = Node("Hub" + i, parent, true, PK_SEATS[i].x, PK_SEATS[i].y);
        PKHub hub = i == 0 ? seat.AddComponent<PKMainHub>() : seat.AddComponent<PKHub>();
        hub.cardEmpty = cardBack;
        hub.panel = Node("Panel" + i, seat.transform, false);
        Transform panel = hub.panel.transform;
        hub.panelEmpty = Node("Empty" + i, panel);

        hub.info = Part<PKInfo>("Seat" + i, panel);
        Press(hub.info.gameObject, hub.info, nameof(PKInfo.OnClick));
        hub.info.canvas = hub.info.gameObject.AddComponent<Canvas>();
        hub.info.txtNickname = Label("Name" + i, hub.info.transform);
        hub.info.txtMoney = Label("Chips" + i, hub.info.transform);
        hub.info.imgAvartar = Picture("Avatar" + i, hub.info.transform);
        hub.info.txtAddMoney = Label("Won" + i, Node("WonPanel" + i, hub.info.transform, false).transform);

        hub.timer = Part<PKTimer>("Timer" + i, panel);
        hub.timer.imgPanelEmpty = Picture("TimerFill" + i, hub.timer.transform);
        hub.timer.imgBorder = Picture("Turn" + i, hub.timer.transform, Art("timer"));

        hub.status = Part<PKStatus>("Status" + i, panel);
        hub.status.imgStatus = Picture("Badge" + i, hub.status.transform, null, false);
        hub.status.dealer = Picture("Dealer" + i, hub.status.transform, Art("DEALER"), false).gameObject;
        hub.status.models = new List<PKStatus.StatusModel>();
        // Every status type gets a badge sprite named after it except PLAYER and DEALER. DEALER
        // uses the separate dealer object built just above.
        foreach (PKStatus.Type type in Enum.GetValues(typeof(PKStatus.Type)))
        {
            if (type == PKStatus.Type.PLAYER || type == PKStatus.Type.DEALER)
            {
                continue;
            }
            hub.status.models.Add(new PKStatus.StatusModel { type = type, spr = Art(type.ToString()) });
        }

        hub.bet = Part<PKBet>("Bet" + i, panel, true, 0, 60);
        hub.bet.panel = Node("BetPanel" + i, hub.bet.transform, false);
        hub.bet.txtMoney = Label("BetChips" + i, hub.bet.panel.transform);
        hub.bet.chip = chip;
        hub.bet.transChip = hub.bet.panel.transform;

        hub.effect = Part<PKEffect>("Effect" + i, panel);
        hub.effect.panelRaise = Label("RaiseBanner" + i, hub.effect.transform, "RAISE", false).gameObject;
        hub.effect.panelAllIn = Label("AllInBanner" + i, hub.effect.transform, "ALL IN", false).gameObject;
        hub.effect.panelWinner = Label("WinnerBanner" + i, hub.effect.transform, "WINNER", false).gameObject;

        hub.result = Part<PKResult>("Result" + i, panel, false);
        hub.result.canvas = hub.result.gameObject.AddComponent<Canvas>();
        // Each seat's result shows two cards, matching the two hole cards of the main seat.
        hub.result.cards = new List<Card> { CardSlot("Shown" + i + "a", hub.result.transform), CardSlot("Shown" + i + "b", hub.result.transform) };
        hub.result.txtCardType = Label("ShownType" + i, hub.result.transform);

        hub.panelCards = Node("Cards" + i, panel, false, 0, 30);
        hub.panelCards.AddComponent<Canvas>();
        if (hub is PKMainHub main)
        {
            main.cards = new List<Card> { CardSlot("Hole1", hub.panelCards.transform), CardSlot("Hole2", hub.panelCards.transform) };
            main.txtTypeCard = Label("HandType", Node("HandTypePanel", panel, false).transform);
            main.control = PKControls(main, panel);
        }
        else
        {
            hub.panelCards.AddComponent<Image>().sprite = Art("CardBack");
        }
        return hub;
    }

    /// <summary>
    /// Check and Call are direct children of the control, while Fold, Raise and the suggestion
    /// buttons sit under OnTurn. The raise slider reports to PKRaise.ChangeSlider, and RaiseBet
    /// sits inside the hidden RaisePanel.
    /// </summary>
    static PKControl PKControls(PKMainHub hub, Transform panel)
    {
        PKControl control = Part<PKControl>("Control", panel, true, 0, 100);
        control.hub = hub;
        control.panelOnTurn = Node("OnTurn", control.transform, false);
        control.panelOnTurnCheck = Press("Check", control.transform, control, nameof(PKControl.OnCheck)).gameObject;
        control.panelOnTurnCall = Press("Call", control.transform, control, nameof(PKControl.OnCall)).gameObject;
        control.txtCall = Label("CallChips", control.panelOnTurnCall.transform);
        control.panelEndTurn = Node("EndTurn", control.transform, false);
        Press("Fold", control.panelOnTurn.transform, control, nameof(PKControl.OnFold));
        Press("Raise", control.panelOnTurn.transform, control, nameof(PKControl.OnRaise));

        control.raise = Part<PKRaise>("Raiser", control.transform);
        control.raise.panel = Node("RaisePanel", control.raise.transform, false);
        control.raise.slider = Part<Slider>("RaiseSlider", control.raise.panel.transform);
        control.raise.slider.onValueChanged.AddPersistentListener(control.raise, nameof(PKRaise.ChangeSlider));
        control.raise.txtMoney = Label("RaiseChips", control.raise.panel.transform);
        Press("RaiseBet", control.raise.panel.transform, control.raise, nameof(PKRaise.OnRaise));
        control.raise.suggests = new List<PKSuggestRaise>();
        // Three suggestion entries, numbered 1 to 3. Each gets a Button and a label, but no click
        // listener is added here.
        for (int i = 1; i <= 3; i++)
        {
            PKSuggestRaise suggest = Part<PKSuggestRaise>("Suggest" + i, control.panelOnTurn.transform);
            suggest.gameObject.AddComponent<Button>();
            Label("SuggestChips" + i, suggest.transform);
            control.raise.suggests.Add(suggest);
        }
        return control;
    }

    /// <summary>
    /// Eight seats, with index 0 at the bottom centre as the main player's seat. The rest run left,
    /// up over the top and down the right.
    /// </summary>
    static readonly Vector2[] JB_SEATS = { new Vector2(0, -250), new Vector2(-300, -200), new Vector2(-500, 0), new Vector2(-300, 200), new Vector2(0, 250), new Vector2(300, 200), new Vector2(500, 0), new Vector2(300, -200) };

    /// <summary>
    /// Builds each seat inline in the same pattern as PKSeat, with HubInfo, HubTimer and JBResult
    /// in place of the poker parts. Every seat, the main one included, gets a hidden card-back
    /// picture as its panelCards.
    /// </summary>
    static GameObject JB()
    {
        Transform scene = Node("JB").transform;
        Part<JBTable>("JBTable", scene);
        GameObject cardBack = Picture("CardBack", null, Art("CardBack")).gameObject;
        JBController controller = Part<JBController>("JBController", scene);
        controller.hubs = new List<JBHub>();
        for (int i = 0; i < JB_SEATS.Length; i++)
        {
            GameObject seat = Node("Hub" + i, controller.transform, true, JB_SEATS[i].x, JB_SEATS[i].y);
            JBHub hub = i == 0 ? seat.AddComponent<JBMainHub>() : seat.AddComponent<JBHub>();
            hub.cardEmpty = cardBack;
            hub.panel = Node("Panel" + i, seat.transform, false);
            Transform panel = hub.panel.transform;
            hub.panelEmpty = Node("Empty" + i, panel);
            hub.panelCards = Picture("Cards" + i, panel, Art("CardBack"), false).gameObject;

            hub.info = Part<HubInfo>("Seat" + i, panel);
            Press(hub.info.gameObject, hub.info, nameof(HubInfo.OnClick));
            hub.info.canvas = hub.info.gameObject.AddComponent<Canvas>();
            hub.info.txtNickname = Label("Name" + i, hub.info.transform);
            hub.info.txtMoney = Label("Chips" + i, hub.info.transform);
            hub.info.imgAvartar = Picture("Avatar" + i, hub.info.transform);
            hub.info.txtAddMoney = Label("Won" + i, Node("WonPanel" + i, hub.info.transform, false).transform);

            hub.timer = Part<HubTimer>("Timer" + i, panel);
            hub.timer.imgPanelEmpty = Picture("TimerFill" + i, hub.timer.transform);
            hub.timer.imgBorder = Picture("Turn" + i, hub.timer.transform, Art("timer"));

            hub.result = Part<JBResult>("Result" + i, panel, false);
            hub.result.canvas = hub.result.gameObject.AddComponent<Canvas>();
            hub.result.cards = new List<Card> { CardSlot("Shown" + i + "a", hub.result.transform), CardSlot("Shown" + i + "b", hub.result.transform) };
            hub.result.txtPoint = Label("Point" + i, hub.result.transform);

            // Only the main seat gets Draw and Stand buttons. The other seats have no controls.
            if (hub is JBMainHub main)
            {
                Press("Draw", panel, main, nameof(JBMainHub.OnDraw));
                Press("Stand", panel, main, nameof(JBMainHub.OnStand));
            }
            controller.hubs.Add(hub);
        }
        return scene.gameObject;
    }
}
