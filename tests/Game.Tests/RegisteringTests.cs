/*
 * Opens the form from the menu's ExtraBt panel and walks its checks in order: empty email, bad
 * format, empty password, then a username needed only for Register. Failing clicks set txtError
 * and open no URL; passing ones open one address each, with the fields escaped and the stored
 * token and game_id appended. The 20-digit userToken survives reopening the menu.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RegisteringTests : EngineTest
    {
        // M8: a press on Login or Register checks the fields; the tap opens the address only when they pass
        [Fact]
        public void FormChecksFieldsInPersianAndOpensTheEscapedAddress()
        {
            Scenes.Register();
            Host.OpenScene("Menu");
            Host.Step();
            Tap("ExtraBt");
            var form = Find<Registering>("Register");
            GameObject login = GameObject.Find("LoginButton"), register = GameObject.Find("RegisterButton");
            string token = PlayerPrefs.GetString("userToken");
            Assert.Matches("^[0-9]{20}$", token);

            Click(login);
            Assert.Equal(Fa.faConvert("ایمیل نمی تواند خالی باشد"), form.txtError.text);
            form.txtEmail.text = "pilot@mail";
            Click(login);
            Assert.Equal(Fa.faConvert("فرمت ایمیل اشتباه است"), form.txtError.text);
            form.txtEmail.text = "pilot@mail.example";
            Click(login);
            Assert.Equal(Fa.faConvert("کلمه عبور نمی تواند خالی باشد"), form.txtError.text);
            form.txtPassword.text = "p&ss word";
            Click(register);
            Assert.Equal(Fa.faConvert("نام کاربری برای ثبت نام الزامی است"), form.txtError.text);
            Assert.Empty(Application.OpenedURLs);

            // Login needs no username, so the same fields pass and clear the error.
            Click(login);
            Assert.Equal("", form.txtError.text);
            form.txtUsername.text = "خلبان";
            Click(register);
            // Each value is escaped: '@' becomes %40, '&' becomes %26 and the space becomes %20,
            // so "p&ss word" cannot split the query.
            string fields = "email=pilot%40mail.example&password=p%26ss%20word&tokenuser=" + token + "&game_id=7";
            Assert.Equal("https://www.games.example/ugame_api/login/?" + fields, Application.OpenedURLs[0]);
            Assert.StartsWith("https://www.games.example/ugame_api/register/?", Application.OpenedURLs[1]);
            // Only the username's neighbours are checked, not its exact position among the fields.
            Assert.Contains("&username=" + System.Uri.EscapeDataString("خلبان") + "&", Application.OpenedURLs[1]);
            Assert.Contains("&password=p%26ss%20word&", Application.OpenedURLs[1]);
            Assert.EndsWith("&tokenuser=" + token + "&game_id=7", Application.OpenedURLs[1]);

            Host.OpenScene("Menu");
            Assert.Equal(token, PlayerPrefs.GetString("userToken"));
        }
    }
}
