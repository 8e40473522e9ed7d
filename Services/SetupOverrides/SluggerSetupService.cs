/*
 * Game-specific setup found by SetupService.GetSpecificSetupObject when the GamePrefix setting
 * resolves to this class name. It registers Slugger versions of four card-game services in the
 * object factory and adds the game's identity, UI skin and per-environment network host settings
 * on top of the base settings.
 */
using Domain;
using Domain.CardGame;
using Services.Slugger;
using Services.Slugger.Leaderboards;
using System;

namespace Services.SetupOverrides
{
    public class SluggerSetupService : SetupService
    {
        /// <summary>
        /// Runs in SetupGame after SetupObjectFactory, so these registrations come after the
        /// defaults for the same interfaces.
        /// </summary>
        public override void SetupServiceOverrides(IObjectFactory fact, IRepositoryFactory repoFact, IGameSettings settings)
        {
            // All three arguments must be non-null or nothing is injected, even though settings is
            // not read below.
            if (fact == null) return;
            if (repoFact == null) return;
            if (settings == null) return;

            fact.Inject<ICardGameUserService>(new SluggerCardGameUserService());
            fact.Inject<ICardGameLeaderboardService>(new SluggerCardGameLeaderboardService());
            fact.Inject<ICardGameService>(new SluggerCardGameService());
            fact.Inject<IGameDataService>(new SluggerCardGameDataService());


        }

        public override void SetupSettingsOverrides(IGameSettings settings)
        {
            if (settings == null) return;

            // GamePrefix is added again here; its lowercased value is the host string passed to
            // SetupDefaultNetworkHostingData below.
            settings.Add("GamePrefix", "Slugger");

            settings.Add("NetworkName", "WELRATIX");

            settings.Add("Version", "2");

            settings.Add("DevGameName", "WELRATIX CardSlugger Dev");
            settings.Add("TestGameName", "WELRATIX CardSlugger Test");
            settings.Add("LiveGameName", "WELRATIX CardSlugger");
            settings.Add("GameName", "WELRATIX CardSlugger");

            settings.Add("DevAppleBundleId", "com.psagames.psacardslugger");
            // Test and Live reuse the Dev bundle id through Find, so the Dev key has to be added
            // first.
            settings.Add("TestAppleBundleId", settings.Find("DevAppleBundleId"));
            settings.Add("LiveAppleBundleId", settings.Find("DevAppleBundleId"));

            settings.Add("UIAtlasName", "SluggerAtlas");
            settings.Add("UIFontName", "ArialNormal");
            settings.Add("UIFontSize", "24");
            settings.Add("UIHeaderFontName", "ArialHeader");
            settings.Add("UIColorName", "1 1 1 1");
            settings.Add("UIDefaultButtonName", "RedButton");
            settings.Add("UIBackgroundSprite", "BlueBackground");
            settings.Add("UITopBackgroundSprite", "TopBackground");
            settings.Add("UICloseButtonSpriteName", "CloseButton");
            settings.Add("UICheckBoxBackgroundName", "CheckBoxBG");
            settings.Add("UICheckBoxCheckName", "CheckBoxCheck");
            settings.Add("UIDropdownTextColorName", "0 0 0 1");
            settings.Add("UIDropdownBackgroundName", "DropdownBG");
            settings.Add("UIDropdownHighlightName", "DropdownHL");
            settings.Add("UIDropdownArrowName", "DropdownArrow");
            settings.Add("UISliderName", "Slider");
            settings.Add("UIInputName", "WhiteInput");
            settings.Add("UIDefaultButtonHighlightColor", "1 1 1 1");
            settings.Add("UIDefaultButtonPressedColor", "1 1 1 1");
            settings.Add("UIScrollingBackground", "BlackBox");
            settings.Add("UIScrollingTile", "WhiteBar");
            settings.Add("UIImageButtonName", "Button");

            // Called after NetworkName is set above, so the generated Dev, Test and Live keys
            // carry this game's network name.
            SetupDefaultNetworkHostingData(settings, settings.Find("GamePrefix").ToLower(), settings.Find("NetworkName"));

            // These are the same SiteUrl and ArtBase keys that the call above just generated for
            // this network name, so what stays stored depends on how Add treats an existing key.
            settings.Add("DevWELRATIXSiteUrl", "http://localhost:81");
            settings.Add("TestWELRATIXSiteUrl", "https://slugger.cardsite.example/clientver2/mobileclient/client.aspx");
            settings.Add("LiveWELRATIXSiteUrl", "https://slugger.cardsite.example/clientver2/mobileclient/client.aspx");
            settings.Add("TestWELRATIXArtBase", "https://images.example");
            settings.Add("LiveWELRATIXArtBase", "https://images.example");
        }
    }
}
