using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RegisteringTests : EngineTest
    {
        // M8
        [Fact]
        public void FormChecksFieldsInPersianAndOpensTheEscapedAddress()
        {
            Scenes.Register();
            Host.OpenScene("Menu");
            Host.Step();
            Click(GameObject.Find("ExtraBt"));
            var form = GameObject.Find("Register").GetComponent<Registering>();
            string token = PlayerPrefs.GetString("userToken");
            Assert.Matches("^[0-9]{20}$", token);

            form.Evaluate();
            Assert.Equal(Fa.faConvert("ایمیل نمی تواند خالی باشد"), form.txtError.text);
            form.txtEmail.text = "pilot@mail";
            form.Evaluate();
            Assert.Equal(Fa.faConvert("فرمت ایمیل اشتباه است"), form.txtError.text);
            form.txtEmail.text = "pilot@mail.example";
            form.Evaluate();
            Assert.Equal(Fa.faConvert("کلمه عبور نمی تواند خالی باشد"), form.txtError.text);
            Assert.False(form.btnLogin.interactable);
            form.txtPassword.text = "p&ss word";
            form.Evaluate();
            Assert.Equal("", form.txtError.text);
            Assert.True(form.btnLogin.interactable);
            Assert.False(form.btnRegister.interactable);

            form.EvaluateRegister();
            Assert.Equal(Fa.faConvert("نام کاربری برای ثبت نام الزامی است"), form.txtError.text);
            Assert.True(form.btnLogin.interactable);
            form.txtUsername.text = "خلبان";
            form.EvaluateRegister();
            Assert.Equal("", form.txtError.text);
            Assert.True(form.btnRegister.interactable);
            Assert.False(form.btnLogin.interactable);

            form.Login();
            form.Register();
            string fields = "email=pilot%40mail.example&password=p%26ss%20word&tokenuser=" + token + "&game_id=7";
            Assert.Equal("http://www.games.example/ugame_api/login/?" + fields, Application.OpenedURLs[0]);
            Assert.Contains("&username=" + System.Uri.EscapeDataString("خلبان") + "&", Application.OpenedURLs[1]);
            Assert.Contains("&password=p%26ss%20word&", Application.OpenedURLs[1]);
            Assert.EndsWith("&tokenuser=" + token + "&game_id=7", Application.OpenedURLs[1]);

            Host.OpenScene("Menu");
            Assert.Equal(token, PlayerPrefs.GetString("userToken"));
        }
    }
}
