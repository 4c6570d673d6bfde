/*
 * Defines compile-time string constants that name translatable texts, grouped by a dotted prefix
 * for the screen, popup, task type or feature each belongs to. The names spell their values with
 * underscores in place of dots, so hoscene_button_hint holds "hoscene.button.hint". C# copies
 * const values into every caller at build time, so code built against an older copy of this class
 * keeps the old string until it is rebuilt. The class holds only these constants and no logic, so
 * adding a key means adding one more constant in the same form.
 */
namespace Alsanor.HiddenGame.Model.Localization
{
  /// <summary>
  /// Static, so it cannot be instantiated; members are read as LocaKeys.name. Every value is
  /// lowercase, and a key written out by hand elsewhere is only the same key if it matches one of
  /// these strings character for character.
  /// </summary>
  public static class LocaKeys
  {

        /// <summary>
        /// Hidden-object scene keys start with hoscene. The path after the prefix names the view
        /// and then the element, such as cluefoundview.continue for that view's continue control.
        /// </summary>
        public const string hoscene_button_hint = "hoscene.button.hint";
        public const string hoscene_cluefoundview_continue = "hoscene.cluefoundview.continue";
        public const string hoscene_itemfoundanimation_cluefound = "hoscene.itemfoundanimation.cluefound";
        /// <summary>
        /// The paused label and its quit and continue buttons inside the hidden-object scene. The
        /// pauseview keys further down are different strings, so editing one set leaves the other
        /// untouched.
        /// </summary>
        public const string hoscene_paused_label = "hoscene.paused.label";
        public const string hoscene_paused_button_quit = "hoscene.paused.button.quit";
        public const string hoscene_paused_button_continue = "hoscene.paused.button.continue";
        /// <summary>
        /// One out-of key per resource for the shop menu panel (hint token, super hint token,
        /// cash), plus its continue control. A further resource would need its own constant in this
        /// group.
        /// </summary>
        public const string hoscene_shopmenupanel_outof_hinttoken = "hoscene.shopmenupanel.outof.hinttoken";
        public const string hoscene_shopmenupanel_outof_superhinttoken = "hoscene.shopmenupanel.outof.superhinttoken";
        public const string hoscene_shopmenupanel_outof_cash = "hoscene.shopmenupanel.outof.cash";
        public const string hoscene_shopmenupanel_continue = "hoscene.shopmenupanel.continue";
        /// <summary>
        /// The single dialogue key, for its skip button.
        /// </summary>
        public const string dialogue_button_skip = "dialogue.button.skip";
        /// <summary>
        /// Main menu popups pair a reason-specific text (insufficient badges, energy or cash,
        /// reachability, scene locked) with the one shared popup.buttonok key for the button.
        /// </summary>
        public const string mainmenuscene_popupinsufficientbadges_text = "mainmenuscene.popupinsufficientbadges.text";
        public const string mainmenuscene_popup_buttonok = "mainmenuscene.popup.buttonok";
        public const string mainmenuscene_popupinsufficientenergy_text = "mainmenuscene.popupinsufficientenergy.text";
        public const string mainmenuscene_popupinsufficientcash_text = "mainmenuscene.popupinsufficientcash.text";
        public const string mainmenuscene_popupreachability_toggle = "mainmenuscene.popupreachability.toggle";
        public const string mainmenuscene_popupscenelocked = "mainmenuscene.popupscenelocked";
        public const string mainmenuscene_bottombar_shopbutton = "mainmenuscene.bottombar.shopbutton";
        public const string mainmenuscene_bottombar_collectionbutton = "mainmenuscene.bottombar.collectionbutton";
        public const string mainmenuscene_scenediscovered_title_text = "mainmenuscene.scenediscovered.title.text";
        public const string mainmenuscene_journal_buttonepisodegate = "mainmenuscene.journal.buttonepisodegate";
        public const string mainmenuscene_topstatusbar_globalmap_textepisode = "mainmenuscene.topstatusbar.globalmap.textepisode";
        /// <summary>
        /// Settings menu keys share the mainmenuscene.settingsmenu.menu prefix: a title, music and
        /// sound-effect toggles, subtitles for the profile, sound and code-redeem sections, a 3G
        /// toggle, the redeem code field and button, and buttons for language and support.
        /// </summary>
        public const string mainmenuscene_settingsmenu_menu_title = "mainmenuscene.settingsmenu.menu.title";
        public const string mainmenuscene_settingsmenu_menu_togglemusic = "mainmenuscene.settingsmenu.menu.togglemusic";
        public const string mainmenuscene_settingsmenu_menu_togglesfx = "mainmenuscene.settingsmenu.menu.togglesfx";
        public const string mainmenuscene_settingsmenu_menu_subtitleprofiledata = "mainmenuscene.settingsmenu.menu.subtitleprofiledata";
        public const string mainmenuscene_settingsmenu_menu_subtitlesound = "mainmenuscene.settingsmenu.menu.subtitlesound";
        public const string mainmenuscene_settingsmenu_menu_subtitleredeemyourcode = "mainmenuscene.settingsmenu.menu.subtitleredeemyourcode";
        public const string mainmenuscene_settingsmenu_menu_toggle3g = "mainmenuscene.settingsmenu.menu.toggle3g";
        public const string mainmenuscene_settingsmenu_menu_inputfieldredemcode = "mainmenuscene.settingsmenu.menu.inputfieldredemcode";
        public const string mainmenuscene_settingsmenu_menu_buttonredemcode = "mainmenuscene.settingsmenu.menu.buttonredemcode";
        public const string mainmenuscene_settingsmenu_menu_buttonswitchlanguage = "mainmenuscene.settingsmenu.menu.buttonswitchlanguage";
        public const string mainmenuscene_settingsmenu_menu_buttonsupport = "mainmenuscene.settingsmenu.menu.buttonsupport";
        /// <summary>
        /// The offline FAQ text sits one level deeper, under menu.faq.
        /// </summary>
        public const string mainmenuscene_settingsmenu_menu_faq_offline = "mainmenuscene.settingsmenu.menu.faq.offline";
        /// <summary>
        /// Three journal episode-gate labels, one per named gate state: preorder, unlock and
        /// available.
        /// </summary>
        public const string mainmenuscene_journal_taskitem_episodegate_nextepisodepreorder_labelinfo = "mainmenuscene.journal.taskitem.episodegate.nextepisodepreorder.labelinfo";
        public const string mainmenuscene_journal_taskitem_episodegate_nextepisodeunlock_labelinfo = "mainmenuscene.journal.taskitem.episodegate.nextepisodeunlock.labelinfo";
        public const string mainmenuscene_journal_taskitem_episodegate_nextepisodeavailable_labelinfo = "mainmenuscene.journal.taskitem.episodegate.nextepisodeavailable.labelinfo";
        /// <summary>
        /// Generic cancel and try-again buttons for the main menu, separate strings from
        /// itemshopscene.shoppanel.buttontryagain.
        /// </summary>
        public const string mainmenuscene_buttoncancel = "mainmenuscene.buttoncancel";
        public const string mainmenuscene_buttontryagain = "mainmenuscene.buttontryagain";
        /// <summary>
        /// Tutorial game-loop texts: the go panel's label and tap-to-continue prompt, then step
        /// labels 1 to 3. Steps 1 and 3 also have an extra label with the .a suffix; step 2 has
        /// none.
        /// </summary>
        public const string mainmenuscene_tutorialgameloop_panelgo_label = "mainmenuscene.tutorialgameloop.panelgo.label";
        public const string mainmenuscene_tutorialgameloop_panelgo_labeltaptocontinue = "mainmenuscene.tutorialgameloop.panelgo.labeltaptocontinue";
        public const string mainmenuscene_tutorialgameloop_step1_label = "mainmenuscene.tutorialgameloop.step1.label";
        public const string mainmenuscene_tutorialgameloop_step1_label_a = "mainmenuscene.tutorialgameloop.step1.label.a";
        public const string mainmenuscene_tutorialgameloop_step2_label = "mainmenuscene.tutorialgameloop.step2.label";
        public const string mainmenuscene_tutorialgameloop_step3_label = "mainmenuscene.tutorialgameloop.step3.label";
        public const string mainmenuscene_tutorialgameloop_step3_label_a = "mainmenuscene.tutorialgameloop.step3.label.a";
        /// <summary>
        /// Item shop keys: out-of popups for energy and cash with a skip text, then shop panel
        /// titles for hints, energy and cash, an error message with a retry button, and a separate
        /// transaction-failure message.
        /// </summary>
        public const string itemshopscene_outofpopup_energy = "itemshopscene.outofpopup.energy";
        public const string itemshopscene_outofpopup_cash = "itemshopscene.outofpopup.cash";
        public const string itemshopscene_outofpopup_skiptext = "itemshopscene.outofpopup.skiptext";
        public const string itemshopscene_shoppanel_hints = "itemshopscene.shoppanel.hints";
        public const string itemshopscene_shoppanel_energy = "itemshopscene.shoppanel.energy";
        public const string itemshopscene_shoppanel_cash = "itemshopscene.shoppanel.cash";
        public const string itemshopscene_shoppanel_errormessage = "itemshopscene.shoppanel.errormessage";
        public const string itemshopscene_shoppanel_buttontryagain = "itemshopscene.shoppanel.buttontryagain";
        public const string itemshopscene_transactionfailedmessage_errormessage = "itemshopscene.transactionfailedmessage.errormessage";
        /// <summary>
        /// Tags shown on single shop products: most popular, best deal, and a gifted text.
        /// </summary>
        public const string itemshopscene_shopitem_productlabel_mostpopular = "itemshopscene.shopitem.productlabel.mostpopular";
        public const string itemshopscene_shopitem_productlabel_bestdeal = "itemshopscene.shopitem.productlabel.bestdeal";
        public const string itemshopscene_shopitem_productlabel_giftedtext = "itemshopscene.shopitem.productlabel.giftedtext";
        /// <summary>
        /// Shop popup titles, one per resource: hint token, super hint token, energy and cash.
        /// </summary>
        public const string itemshopscene_shoppopup_hinttoken = "itemshopscene.shoppopup.hinttoken";
        public const string itemshopscene_shoppopup_superhinttoken = "itemshopscene.shoppopup.superhinttoken";
        public const string itemshopscene_shoppopup_energy = "itemshopscene.shoppopup.energy";
        public const string itemshopscene_shoppopup_cash = "itemshopscene.shoppopup.cash";
        /// <summary>
        /// Player item popup messages come in two families: add, for hint token, super hint token,
        /// energy and cash; and outof, for badge, energy and cash. The two sets differ, so there is
        /// no playeritempopup.messagetext.add.badge or outof.hinttoken key here.
        /// </summary>
        public const string playeritempopup_messagetext_add_hinttoken = "playeritempopup.messagetext.add.hinttoken";
        public const string playeritempopup_messagetext_add_superhinttoken = "playeritempopup.messagetext.add.superhinttoken";
        public const string playeritempopup_messagetext_add_energy = "playeritempopup.messagetext.add.energy";
        public const string playeritempopup_messagetext_add_cash = "playeritempopup.messagetext.add.cash";
        public const string playeritempopup_messagetext_outof_badge = "playeritempopup.messagetext.outof.badge";
        public const string playeritempopup_messagetext_outof_energy = "playeritempopup.messagetext.outof.energy";
        public const string playeritempopup_messagetext_outof_cash = "playeritempopup.messagetext.outof.cash";
        /// <summary>
        /// Episode gate texts are split into a first and second line per panel. The preorder panel
        /// has a separate first line for the purchased case, and the unlock panel has both a top
        /// and a bottom two-line text.
        /// </summary>
        public const string episodegatescene_panelpreorder_panelbottomtext_labelfirstline = "episodegatescene.panelpreorder.panelbottomtext.labelfirstline";
        public const string episodegatescene_panelpreorder_panelbottomtext_labelsecondline = "episodegatescene.panelpreorder.panelbottomtext.labelsecondline";
        public const string episodegatescene_panelpreorder_panelbottomtextpurchased_labelfirstline = "episodegatescene.panelpreorder.panelbottomtextpurchased.labelfirstline";
        public const string episodegatescene_panelunlock_paneltoptext_labelfirstline = "episodegatescene.panelunlock.paneltoptext.labelfirstline";
        public const string episodegatescene_panelunlock_paneltoptext_labelsecondline = "episodegatescene.panelunlock.paneltoptext.labelsecondline";
        public const string episodegatescene_panelunlock_panelbottomtext_labelfirstline = "episodegatescene.panelunlock.panelbottomtext.labelfirstline";
        public const string episodegatescene_panelunlock_panelbottomtext_labelsecondline = "episodegatescene.panelunlock.panelbottomtext.labelsecondline";
        /// <summary>
        /// Unit labels for the episode gate countdown, from seconds up to days. The global map has
        /// its own parallel set under textepisodecelltimer, and a change to one set does not reach
        /// the other.
        /// </summary>
        public const string episodegatescene_timer_labelseconds = "episodegatescene.timer.labelseconds";
        public const string episodegatescene_timer_labelminutes = "episodegatescene.timer.labelminutes";
        public const string episodegatescene_timer_labelhours = "episodegatescene.timer.labelhours";
        public const string episodegatescene_timer_labeldays = "episodegatescene.timer.labeldays";
        /// <summary>
        /// Play button and episode label for the unlocked panel, then the preview panel's button
        /// label.
        /// </summary>
        public const string episodegatescene_panelunlocked_buttonplay_label = "episodegatescene.panelunlocked.buttonplay.label";
        public const string episodegatescene_panelunlocked_labelepisode = "episodegatescene.panelunlocked.labelepisode";
        public const string episodegatescene_panelpreview_buttonpreview_label = "episodegatescene.panelpreview.buttonpreview.label";
        /// <summary>
        /// Shop popup titles for running out of an item versus buying one, and the buy button
        /// inside each item cell of the popup layout.
        /// </summary>
        public const string itemshopscene_popup_labeltitle_outofitem = "itemshopscene.popup.labeltitle.outofitem";
        public const string itemshopscene_popup_labeltitle_buyitem = "itemshopscene.popup.labeltitle.buyitem";
        public const string itemshopscene_popup_layoutitems_panelitemcell_buttonbuy = "itemshopscene.popup.layoutitems.panelitemcell.buttonbuy";
        /// <summary>
        /// Text for a discovered fingerprint in the take-fingerprints puzzle scene.
        /// </summary>
        public const string takefingerprintspuzzlescene_fingerprintdiscoveredanimation_fingerprintdiscovered = "takefingerprintspuzzlescene.fingerprintdiscoveredanimation.fingerprintdiscovered";
        /// <summary>
        /// Scene info panel keys: high score, collection title, progress score, the investigate
        /// button, the mirror and freeze variant names, and labels for maximum mastery and locked
        /// mastery.
        /// </summary>
        public const string sceneinfo_panelhighscore_labelhighscore = "sceneinfo.panelhighscore.labelhighscore";
        public const string sceneinfo_panelitems_labelcollectiontitle = "sceneinfo.panelitems.labelcollectiontitle";
        public const string sceneinfo_panelprogress_progressscore_labelprogressscore = "sceneinfo.panelprogress.progressscore.labelprogressscore";
        public const string sceneinfo_buttoninvestigate = "sceneinfo.buttoninvestigate";
        public const string sceneinfo_variant_mirror = "sceneinfo.variant.mirror";
        public const string sceneinfo_variant_freeze = "sceneinfo.variant.freeze";
        public const string sceneinfo_labelmaxmastery = "sceneinfo.labelmaxmastery";
        public const string sceneinfo_labelmasterylocked = "sceneinfo.labelmasterylocked";
        /// <summary>
        /// Global map season text and episode cell states (locked, completed, mastered,
        /// available-in), plus the cell title and unlock button.
        /// </summary>
        public const string globalmap_textseason = "globalmap.textseason";
        public const string globalmap_textepisodecelllocked = "globalmap.textepisodecelllocked";
        public const string globalmap_textepisodecellcompleted = "globalmap.textepisodecellcompleted";
        public const string globalmap_textepisodecellmastered = "globalmap.textepisodecellmastered";
        public const string globalmap_textepisodecellavailablein = "globalmap.textepisodecellavailablein";
        public const string globalmap_textepisodecelltitle = "globalmap.textepisodecelltitle";
        public const string globalmap_textepisodecellunlockbutton = "globalmap.textepisodecellunlockbutton";
        /// <summary>
        /// Countdown units for a global map episode cell, parallel to the episodegatescene.timer
        /// set.
        /// </summary>
        public const string globalmap_textepisodecelltimer_labelseconds = "globalmap.textepisodecelltimer.labelseconds";
        public const string globalmap_textepisodecelltimer_labelminutes = "globalmap.textepisodecelltimer.labelminutes";
        public const string globalmap_textepisodecelltimer_labelhours = "globalmap.textepisodecelltimer.labelhours";
        public const string globalmap_textepisodecelltimer_labeldays = "globalmap.textepisodecelltimer.labeldays";
        /// <summary>
        /// Pause view label and buttons, distinct strings from the hoscene.paused keys.
        /// </summary>
        public const string pauseview_label = "pauseview.label";
        public const string pauseview_button_continue = "pauseview.button.continue";
        public const string pauseview_button_quit = "pauseview.button.quit";
        public const string endofcontent_popup_label = "endofcontent.popup.label";
        /// <summary>
        /// Button keys per task type follow the pattern typename.button with the type name in
        /// lowercase, for example talktocharactertask.button. A new task type needs its own
        /// constant in this group.
        /// </summary>
        public const string closeepisodescene_popupfinishtask_buttonfinish = "closeepisodescene.popupfinishtask.buttonfinish";
        public const string findclueinscenetask_button = "findclueinscenetask.button";
        public const string findclueinscenewithvarianttask_button = "findclueinscenewithvarianttask.button";
        public const string findcluewithspecialcamerainscenetask_button = "findcluewithspecialcamerainscenetask.button";
        public const string examinecluetask_button = "examinecluetask.button";
        public const string talktocharactertask_button = "talktocharactertask.button";
        public const string timercluetask_button = "timercluetask.button";
        /// <summary>
        /// The timer clue task has extra button keys for its incomplete and complete states besides
        /// the plain one, and the gate task likewise has three button keys.
        /// </summary>
        public const string timercluetask_button_incomplete = "timercluetask.button.incomplete";
        public const string timercluetask_button_complete = "timercluetask.button.complete";
        public const string timergatetask_button = "timergatetask.button";
        public const string timegatetask_button_incomplete = "timegatetask.button.incomplete";
        public const string timergatetask_button_complete = "timergatetask.button.complete";
        public const string assemblepuzzletask_button = "assemblepuzzletask.button";
        public const string lockpickpuzzletask_button = "lockpickpuzzletask.button";
        public const string rotatepuzzletask_button = "rotatepuzzletask.button";
        public const string swipepuzzletask_button = "swipepuzzletask.button";
        public const string timingpuzzletask_button = "timingpuzzletask.button";
        public const string fingerprintspuzzletask_button = "fingerprintspuzzletask.button";
        public const string rotatingtilespuzzletask_button = "rotatingtilespuzzletask.button";
        public const string closeepisodetask_button = "closeepisodetask.button";
        public const string gatheryourthoughtstask_button = "gatheryourthoughtstask.button";
        public const string takefingerprintspuzzletask_button = "takefingerprintspuzzletask.button";
        /// <summary>
        /// This value has no dotted suffix, unlike the fingerprintspuzzletask.button key above it.
        /// </summary>
        public const string fingerprintspuzzletask = "fingerprintspuzzletask";
        /// <summary>
        /// From here the task keys come in pairs of a .name key and a .button key: file parts,
        /// second file parts, master scene, challenge reward, latest episode and episode gate.
        /// </summary>
        public const string findfilepartstask_name = "findfilepartstask.name";
        public const string findfilepartstask_button = "findfilepartstask.button";
        public const string findsecondfilepartstask_name = "findsecondfilepartstask.name";
        public const string findsecondfilepartstask_button = "findsecondfilepartstask.button";
        public const string masterscenetask_name = "masterscenetask.name";
        public const string masterscenetask_button = "masterscenetask.button";
        public const string showchallengerewardscenetask_name = "showchallengerewardscenetask.name";
        public const string showchallengerewardscenetask_button = "showchallengerewardscenetask.button";
        public const string gotolatestepisodetask_name = "gotolatestepisodetask.name";
        public const string gotolatestepisodetask_button = "gotolatestepisodetask.button";
        public const string showepisodegatetask_name = "showepisodegatetask.name";
        public const string showepisodegatetask_button = "showepisodegatetask.button";
        /// <summary>
        /// Free gift screen description and take-reward button.
        /// </summary>
        public const string freegiftscene_textdescription = "freegiftscene.textdescription";
        public const string freegiftscene_buttontakereward = "freegiftscene.buttontakereward";
        /// <summary>
        /// The two options of the diplomatic-versus-forceful choice, marked a and b.
        /// </summary>
        public const string choicetype_diplomaticvsforceful_a = "choicetype.diplomaticvsforceful.a";
        public const string choicetype_diplomaticvsforceful_b = "choicetype.diplomaticvsforceful.b";
        /// <summary>
        /// Seven reward type names: cash, energy, energy refill, badge, hint token, super hint
        /// token and file part. The next group repeats the same seven with a .value suffix, so each
        /// reward kind has both a name key and a value key. Their spelling matches lowercase
        /// PlayerItem names, but PlayerItem members such as TaskTimerSkip have no reward key.
        /// </summary>
        public const string rewardtype_cash = "rewardtype.cash";
        public const string rewardtype_energy = "rewardtype.energy";
        public const string rewardtype_energyrefill = "rewardtype.energyrefill";
        public const string rewardtype_badge = "rewardtype.badge";
        public const string rewardtype_hinttoken = "rewardtype.hinttoken";
        public const string rewardtype_superhinttoken = "rewardtype.superhinttoken";
        public const string rewardtype_filepart = "rewardtype.filepart";
        public const string rewardtype_cash_value = "rewardtype.cash.value";
        public const string rewardtype_energy_value = "rewardtype.energy.value";
        public const string rewardtype_energyrefill_value = "rewardtype.energyrefill.value";
        public const string rewardtype_badge_value = "rewardtype.badge.value";
        public const string rewardtype_hinttoken_value = "rewardtype.hinttoken.value";
        public const string rewardtype_superhinttoken_value = "rewardtype.superhinttoken.value";
        public const string rewardtype_filepart_value = "rewardtype.filepart.value";
        /// <summary>
        /// Shared puzzle labels: the tap-to-play prompt and the energy rewards panel.
        /// </summary>
        public const string puzzle_taptoplay_label = "puzzle.taptoplay.label";
        public const string puzzle_energyrewardspanel_label = "puzzle.energyrewardspanel.label";
        /// <summary>
        /// Puzzle tutorial texts are numbered from 0 per puzzle. Most have only texttutorial0; the
        /// take-fingerprints and pick-lock puzzles go up to 1, and the compare puzzle goes up to 2,
        /// giving it three texts.
        /// </summary>
        public const string assemblepuzzle_texttutorial0 = "assemblepuzzle.texttutorial0";
        public const string swipepuzzle_texttutorial0 = "swipepuzzle.texttutorial0";
        public const string takefingerprintspuzzle_texttutorial0 = "takefingerprintspuzzle.texttutorial0";
        public const string takefingerprintspuzzle_texttutorial1 = "takefingerprintspuzzle.texttutorial1";
        public const string picklockpuzzle_texttutorial0 = "picklockpuzzle.texttutorial0";
        public const string picklockpuzzle_texttutorial1 = "picklockpuzzle.texttutorial1";
        public const string tilespuzzle_texttutorial0 = "tilespuzzle.texttutorial0";
        public const string tilespathpuzzle_texttutorial0 = "tilespathpuzzle.texttutorial0";
        public const string timingpuzzle_texttutorial0 = "timingpuzzle.texttutorial0";
        public const string comparepuzzle_texttutorial0 = "comparepuzzle.texttutorial0";
        public const string comparepuzzle_texttutorial1 = "comparepuzzle.texttutorial1";
        public const string comparepuzzle_texttutorial2 = "comparepuzzle.texttutorial2";
        /// <summary>
        /// Six loading tips, labeltip0 to labeltip5; an index above 5 has no constant here.
        /// </summary>
        public const string loadingmenu_panelfullload_panelinfo_labeltip0 = "loadingmenu.panelfullload.panelinfo.labeltip0";
        public const string loadingmenu_panelfullload_panelinfo_labeltip1 = "loadingmenu.panelfullload.panelinfo.labeltip1";
        public const string loadingmenu_panelfullload_panelinfo_labeltip2 = "loadingmenu.panelfullload.panelinfo.labeltip2";
        public const string loadingmenu_panelfullload_panelinfo_labeltip3 = "loadingmenu.panelfullload.panelinfo.labeltip3";
        public const string loadingmenu_panelfullload_panelinfo_labeltip4 = "loadingmenu.panelfullload.panelinfo.labeltip4";
        public const string loadingmenu_panelfullload_panelinfo_labeltip5 = "loadingmenu.panelfullload.panelinfo.labeltip5";
        /// <summary>
        /// Loading menu connectivity popup message and download label.
        /// </summary>
        public const string loadingmenu_popupreachability_message = "loadingmenu.popupreachability.message";
        public const string loadingmenu_downloadlabel = "loadingmenu.downloadlabel";
        /// <summary>
        /// These keys have no dotted segments at all: the challenge unlock conditions, challenge
        /// completed, and the latest-episode and episode-gate texts.
        /// </summary>
        public const string unlockchallengefinishepisode = "unlockchallengefinishepisode";
        public const string unlockchallengefinishfirstchallenge = "unlockchallengefinishfirstchallenge";
        public const string unlockchallengefinishsecondchallenge = "unlockchallengefinishsecondchallenge";
        public const string challengecompleted = "challengecompleted";
        public const string gotolatestepisode = "gotolatestepisode";
        public const string showepisodegate = "showepisodegate";
        /// <summary>
        /// Episode label that carries a number.
        /// </summary>
        public const string episode_with_number_label = "episode.with.number.label";
        /// <summary>
        /// Settings buttons for achievements, leaderboard, and social sign-in and sign-out. Their
        /// path is mainmenuscene.settings, not the settingsmenu.menu prefix used by the settings
        /// block above.
        /// </summary>
        public const string mainmenuscene_settings_achievementsbutton = "mainmenuscene.settings.achievementsbutton";
        public const string mainmenuscene_settings_leaderboardbutton = "mainmenuscene.settings.leaderboardbutton";
        public const string mainmenuscene_settings_socialloginbutton_signin = "mainmenuscene.settings.socialloginbutton.signin";
        public const string mainmenuscene_settings_socialloginbutton_signout = "mainmenuscene.settings.socialloginbutton.signout";
        /// <summary>
        /// Undotted task-completed text and title.
        /// </summary>
        public const string taskcompleted = "taskcompleted";
        public const string taskcompletedtitle = "taskcompletedtitle";
        /// <summary>
        /// Six come-back notifications, each a title and body sharing the same trailing number from
        /// 1 to 6, so notification.comebackplease.title.3 pairs with body.3.
        /// </summary>
        public const string notification_comebackplease_title_1 = "notification.comebackplease.title.1";
        public const string notification_comebackplease_body_1 = "notification.comebackplease.body.1";
        public const string notification_comebackplease_title_2 = "notification.comebackplease.title.2";
        public const string notification_comebackplease_body_2 = "notification.comebackplease.body.2";
        public const string notification_comebackplease_title_3 = "notification.comebackplease.title.3";
        public const string notification_comebackplease_body_3 = "notification.comebackplease.body.3";
        public const string notification_comebackplease_title_4 = "notification.comebackplease.title.4";
        public const string notification_comebackplease_body_4 = "notification.comebackplease.body.4";
        public const string notification_comebackplease_title_5 = "notification.comebackplease.title.5";
        public const string notification_comebackplease_body_5 = "notification.comebackplease.body.5";
        public const string notification_comebackplease_title_6 = "notification.comebackplease.title.6";
        public const string notification_comebackplease_body_6 = "notification.comebackplease.body.6";
        /// <summary>
        /// Notifications for full energy, a finished timer task and the next episode, each as a
        /// title and body pair.
        /// </summary>
        public const string notification_energyfull_title = "notification.energyfull.title";
        public const string notification_energyfull_body = "notification.energyfull.body";
        public const string notification_timertaskdone_title = "notification.timertaskdone.title";
        public const string notification_timertaskdone_body = "notification.timertaskdone.body";
        public const string notification_nextepisode_title = "notification.nextepisode.title";
        public const string notification_nextepisode_body = "notification.nextepisode.body";
        /// <summary>
        /// End-of-round texts by stage: stage1 holds the scene-completed label, stage2 the final,
        /// base, accuracy, time, new high score and total score labels.
        /// </summary>
        public const string endroundscene_stage1_scenecompletedlabel = "endroundscene.stage1.scenecompletedlabel";
        public const string endroundscene_stage2_finalscorelabel = "endroundscene.stage2.finalscorelabel";
        public const string endroundscene_stage2_basescorelabel = "endroundscene.stage2.basescorelabel";
        public const string endroundscene_stage2_accuracyscorelabel = "endroundscene.stage2.accuracyscorelabel";
        public const string endroundscene_stage2_timescorelabel = "endroundscene.stage2.timescorelabel";
        public const string endroundscene_stage2_newhighscorelabel = "endroundscene.stage2.newhighscorelabel";
        public const string endroundscene_stage2_totalscorelabel = "endroundscene.stage2.totalscorelabel";
        /// <summary>
        /// Task completed screen rewards title and complete label, followed by the
        /// gather-your-thoughts complete button.
        /// </summary>
        public const string taskcompletedscene_panelrewards_labelrewardstitle = "taskcompletedscene.panelrewards.labelrewardstitle";
        public const string taskcompletedscene_paneltask_labelcomplete = "taskcompletedscene.paneltask.labelcomplete";
        public const string gatheryourthoughtscene_completebutton_label = "gatheryourthoughtscene.completebutton.label";
        /// <summary>
        /// Display names for twelve languages, with a two-letter language code between language.
        /// and .name, such as language.de.name. Another language takes one more constant in the
        /// same form.
        /// </summary>
        public const string language_en_name = "language.en.name";
        public const string language_de_name = "language.de.name";
        public const string language_fr_name = "language.fr.name";
        public const string language_it_name = "language.it.name";
        public const string language_es_name = "language.es.name";
        public const string language_pt_name = "language.pt.name";
        public const string language_tr_name = "language.tr.name";
        public const string language_nl_name = "language.nl.name";
        public const string language_pl_name = "language.pl.name";
        public const string language_no_name = "language.no.name";
        public const string language_sv_name = "language.sv.name";
        public const string language_da_name = "language.da.name";
        /// <summary>
        /// Forced update screen texts as a title, body and button triple; the cheater warning below
        /// uses the same three parts.
        /// </summary>
        public const string forcedupdatescreen_title = "forcedupdatescreen.title";
        public const string forcedupdatescreen_body = "forcedupdatescreen.body";
        public const string forcedupdatescreen_button = "forcedupdatescreen.button";
        public const string cheater_warning_title = "cheater.warning.title";
        public const string cheater_warning_body = "cheater.warning.body";
        public const string cheater_warning_button = "cheater.warning.button";
        /// <summary>
        /// In-app purchase warning popup title and text, kept as separate keys per platform with
        /// android and ios suffixes.
        /// </summary>
        public const string iap_warning_popup_title_android = "iap.warning.popup.title.android";
        public const string iap_warning_popup_text_android = "iap.warning.popup.text.android";
        public const string iap_warning_popup_title_ios = "iap.warning.popup.title.ios";
        public const string iap_warning_popup_text_ios = "iap.warning.popup.text.ios";
        /// <summary>
        /// Quit dialog title, body, and its cancel and OK buttons.
        /// </summary>
        public const string quitdialog_title = "quitdialog.title";
        public const string quitdialog_body = "quitdialog.body";
        public const string quitdialog_cancel = "quitdialog.cancel";
        public const string quitdialog_ok = "quitdialog.ok";
        /// <summary>
        /// Notification permission popup: a title, four numbered body parts body1 to body4 plus an
        /// unnumbered body, then accept, decline and last-decline buttons.
        /// </summary>
        public const string notificationspopup_enablenotifications_title = "notificationspopup.enablenotifications.title";
        public const string notificationspopup_enablenotifications_body1 = "notificationspopup.enablenotifications.body1";
        public const string notificationspopup_enablenotifications_body2 = "notificationspopup.enablenotifications.body2";
        public const string notificationspopup_enablenotifications_body3 = "notificationspopup.enablenotifications.body3";
        public const string notificationspopup_enablenotifications_body4 = "notificationspopup.enablenotifications.body4";
        public const string notificationspopup_enablenotifications_body = "notificationspopup.enablenotifications.body";
        public const string notificationspopup_enablenotifications_accept = "notificationspopup.enablenotifications.accept";
        public const string notificationspopup_enablenotifications_decline = "notificationspopup.enablenotifications.decline";
        public const string notificationspopup_enablenotifications_lastdecline = "notificationspopup.enablenotifications.lastdecline";
        /// <summary>
        /// Rating filter texts: a popup with a title and positive and negative answers, then a rate
        /// screen with body, title, rate, remind and decline buttons, and a feedback title.
        /// </summary>
        public const string ratingfilter_ratingfilterpopup_title = "ratingfilter.ratingfilterpopup.title";
        public const string ratingfilter_ratingfilterpopup_positive = "ratingfilter.ratingfilterpopup.positive";
        public const string ratingfilter_ratingfilterpopup_negative = "ratingfilter.ratingfilterpopup.negative";
        public const string ratingfilter_ratingfilterrate_body = "ratingfilter.ratingfilterrate.body";
        public const string ratingfilter_ratingfilterrate_title = "ratingfilter.ratingfilterrate.title";
        public const string ratingfilter_ratingfilterrate_buttonrate = "ratingfilter.ratingfilterrate.buttonrate";
        public const string ratingfilter_ratingfilterrate_buttonremind = "ratingfilter.ratingfilterrate.buttonremind";
        public const string ratingfilter_ratingfilterrate_buttondecline = "ratingfilter.ratingfilterrate.buttondecline";
        public const string ratingfilter_ratingfilterrate_feedbacktitle = "ratingfilter.ratingfilterrate.feedbacktitle";
        /// <summary>
        /// Android variant of the rate screen body; in this group only the body has a platform
        /// suffix.
        /// </summary>
        public const string ratingfilter_ratingfilterrate_body_android = "ratingfilter.ratingfilterrate.body.android";
    }
}
