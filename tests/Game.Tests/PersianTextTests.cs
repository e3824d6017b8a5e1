// Checks the Persian converter stand-in against text the game ships already converted (InGameUI.cs, Menu.cs).
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each expected literal is copied from shipped game code, so faConvert must reproduce it
    /// character for character.
    /// </summary>
    public class PersianTextTests
    {
        [Fact]
        public void MatchesInGameUiLiterals()
        {
            Assert.Equal("ﻖﻓﻮﻣﺎﻧ ﺕﺎﻴﻠﻤﻋ", Fa.faConvert("عملیات ناموفق"));
            Assert.Equal("ﻖﻓﻮﻣ ﺕﺎﻴﻠﻤﻋ", Fa.faConvert("عملیات موفق"));
            Assert.Equal("ﻡﺎﻤﺗﺎﻧ ﺕﺎﻴﻠﻤﻋ", Fa.faConvert("عملیات ناتمام"));
        }

        /// <summary>
        /// Digits such as 890, double quotes and U+200C non-joiners pass through unchanged, each
        /// line break stays in place, and the final period moves to the start of its line.
        /// </summary>
        [Fact]
        public void MatchesMenuLevelDescriptions()
        {
            // levels 4 and 7 of Menu.levelDescriptions (private), copied
            Assert.Equal(
                "ﻰﻳﺍﻮﻫ ﻯﻭﺮﻴﻧ \"ﺱﺪﻘﻤﻟﺍ\u200Cﺖﻴﺑ ﺕﺎﻴﻠﻤﻋ\" ﺎﺑ ﻥﺎﻣﺰﻤﻫ\n"
                + "ﻥﺪﻴﺑﻮﻛ ﻢﻫﺭﺩ ﻭ ﻰﮕﻨﺟ ﺯﺍﻭﺮﭘ ﻰﺗﺭﻮﺳ 890 ﺎﺑ\n"
                + "ﻯﺍﺮﺑ ﺍﺭ ﺮﻬﺸﻣﺮﺧ ﻯﺯﺎﺳﺩﺍﺯﺁ ﺮﻴﺴﻣ ﻦﻤﺷﺩ\n"
                + ".ﺩﺯﺎﺳ\u200Cﻰﻣ ﺭﺍﻮﻤﻫ ﻩﺎﭙﺳ ﻭ ﺶﺗﺭﺍ ﻥﺎﮔﺪﻨﻣﺯﺭ",
                Fa.faConvert(
                    "همزمان با \"عملیات بیت\u200Cالمقدس\" نیروی هوایی\n"
                    + "با 890 سورتی پرواز جنگی و درهم کوبیدن\n"
                    + "دشمن مسیر آزادسازی خرمشهر را برای\n"
                    + "رزمندگان ارتش و سپاه هموار می\u200Cسازد."));
            // Leading and trailing spaces move to the opposite end of their line, so whitespace in
            // the input lines matters.
            Assert.Equal(
                "ﻪﺑ ﺍﺭ ﺎﻫ\u200Cﻥﺁ ﺶﻳﺎﻫ\u200Cﻩﺪﻨﮕﻨﺟ ﺖﻈﻓﺎﺤﻣ ﻯﺍﺮﺑ ﻕﺍﺮﻋ \n"
                + "ﻞﻘﺘﻨﻣ ﺪﻴﻟﻮﻟﺍ ﺭﺩ ﺵﺭﻮﺸﻛ ﮎﺎﺧ ﻯ\u200Cﻪﻄﻘﻧ ﻦﻳﺮﺗﺭﻭﺩ \n"
                + " ﺕﺎﻴﻠﻤﻋ ﻦﻳﺮﺗ\u200Cﻩﺪﻴﭽﻴﭘ ﻰﻧﺍﺮﻳﺍ ﻥﺎﺑﺎﻘﻋ ﺎﻣﺍ ﺪﻨﻛ\u200Cﻰﻣ \n"
                + "ﺪﻴﻟﻮﻟﺍ ﻩﺎﮕﻳﺎﭘ ﻪﺳ ﻭ ﻩﺩﺯ ﻢﻗﺭ ﺍﺭ ﻥﺮﻗ ﻰﻳﺍﻮﻫ\n"
                + ".ﺪﻨﻨﻛ\u200Cﻰﻣ ﻥﺍﺭﺎﺒﻤﺑ ﺍﺭ 3-ﭺﺍ ﻪﺑ ﻡﻮﺳﻮﻣ ",
                Fa.faConvert(
                    " عراق برای محافظت جنگنده\u200Cهایش آن\u200Cها را به\n"
                    + " دورترین نقطه\u200Cی خاک کشورش در الولید منتقل\n"
                    + " می\u200Cکند اما عقابان ایرانی پیچیده\u200Cترین عملیات \n"
                    + "هوایی قرن را رقم زده و سه پایگاه الولید\n"
                    + " موسوم به اچ-3 را بمباران می\u200Cکنند."));
        }
    }
}
