/*
 * Registration and login form. Awake loads or creates a saved 20-digit token. Evaluate and
 * EvaluateRegister check the fields and enable the matching button. Register and Login build a
 * query string from the fields, the token and gameID, and open it with Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;

public class Registering : MonoBehaviour
{
    public Text txtUsername;
    public Text txtEmail;
    public Text txtPassword;
    public Text txtError;
    public Button btnRegister;
    public Button btnLogin;

    private string tokenUser;

    public string gameID = "7";

    private string RegisterURL = "https://www.games.example/ugame_api/register/?";
    private string LoginURL = "https://www.games.example/ugame_api/login/?";

    void Awake()
    {
        if (PlayerPrefs.HasKey("userToken"))
            tokenUser = PlayerPrefs.GetString("userToken");
        else
        {
            RandomNumberGenerator rng = RandomNumberGenerator.Create();
            byte[] buffer = new byte[1];
            // Builds the token one decimal digit at a time. Bytes 250 to 255 are drawn again so
            // that 0 to 249 map evenly onto the digits 0 to 9 through % 10.
            for (int i = 0; i < 20; i++)
            {
                do
                    rng.GetBytes(buffer);
                while (buffer[0] >= 250);
                tokenUser += buffer[0] % 10;
            }

            // Saved so the same token is sent on later runs.
            PlayerPrefs.SetString("userToken", tokenUser);
        }

    }

    public void Evaluate()
    {
        // Both buttons start disabled. Only a passing check re-enables Login, and Register stays
        // off until EvaluateRegister runs.
        btnRegister.interactable = false;
        btnLogin.interactable = false;

        if (txtEmail.text == string.Empty)
        {
            txtError.text = Fa.faConvert("ایمیل نمی تواند خالی باشد");
        }
        else if (!txtEmail.text.Contains("@") || !txtEmail.text.Contains("."))
        {
            // Reached when the address lacks either '@' or '.'; nothing else about the format is
            // checked.
            txtError.text = Fa.faConvert("فرمت ایمیل اشتباه است");
        }
        else if (txtPassword.text == string.Empty)
        {
            txtError.text = Fa.faConvert("کلمه عبور نمی تواند خالی باشد");
        }
        else
        {
            txtError.text = string.Empty;
            btnLogin.interactable = true;
        }
    }

    public void EvaluateRegister()
    {
        // An empty username leaves only Login available; otherwise Register is enabled and Login
        // is disabled.
        if (txtUsername.text == string.Empty)
        {
            txtError.text = Fa.faConvert("نام کاربری برای ثبت نام الزامی است");
            btnLogin.interactable = true;
            btnRegister.interactable = false;
        }
        else
        {
            txtError.text = string.Empty;
            btnRegister.interactable = true;
            btnLogin.interactable = false;
        }
    }

    public void Register()
    {
        // Username, email, password and gameID are percent-escaped. The name, mobile and city
        // fields are fixed values, and tokenUser is digits only.
        string sendUrl = RegisterURL +
            "fname=" + "بازی صاعقه" +
            "&lname=" + "نمونه" +
            "&username=" + System.Uri.EscapeDataString(txtUsername.text) + 
            "&email=" + System.Uri.EscapeDataString(txtEmail.text) +
			"&mobile=" + "0" +
            "&password=" + System.Uri.EscapeDataString(txtPassword.text) +
            "&city=" + "تهران" +
            "&tokenuser=" + tokenUser +
            "&game_id=" + System.Uri.EscapeDataString(gameID);

        Application.OpenURL(sendUrl);

    }

    public void Login()
    {
        string sendUrl = LoginURL +
            "email=" + System.Uri.EscapeDataString(txtEmail.text) +
            "&password=" + System.Uri.EscapeDataString(txtPassword.text) +
            "&tokenuser=" + tokenUser +
            "&game_id=" + System.Uri.EscapeDataString(gameID);

        Application.OpenURL(sendUrl);
    }

}
