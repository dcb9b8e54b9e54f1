/*
 * The account screens through the stand-in host, against the web service stand-in started for each
 * test with its own data file: log in, register with a photo, forgot password, change password,
 * profile and the side menu's Exit; then the codes these screens branch on, and the message these
 * screens give when the web service can't be reached or a picked photo is no image.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Acr.UserDialogs;
using GARVETEC;
using GARVETEC.Models;
using GARVETEC.Services;
using GARVETEC.Views.Events;
using GARVETEC.Views.User;
using Xamarin.Forms;
using Xunit;

namespace App.Tests
{
    public sealed class AccountTests : AppSession
    {
        readonly StringWriter mail = new StringWriter();

        public AccountTests() : base("account")
        {
            // xUnit creates a new instance for every test, so each test starts its own service
            // here rather than sharing one.
            StartBackend(DataFile(), TextWriter.Synchronized(mail));
        }

        async Task<string> MailedCode(string email)
        {
            string code = null;
            await host.WaitForAsync(() => (code = Regex.Match(mail.ToString(), "to " + Regex.Escape(email) + ": .* (\\d+)").Groups[1].Value) != "", Patience);
            return code;
        }

        [Fact]
        public async Task LogInOpensTheMainTabsAndStoresTheUser()
        {
            await StartAtLogin();

            await LogIn("sam", "sam123");

            Assert.True(await Toast("Login Successfully"));
            Assert.True(await Shows<AllEventsPage>());
            // The user saved locally at login must carry sam's name, email and a non-empty token.
            UserModel stored = SqliteService.GetOneObject<UserModel>();
            Assert.Equal("Sam Carter", stored.name);
            Assert.Equal("sam@example.com", stored.email);
            Assert.False(string.IsNullOrEmpty(stored.token));
        }

        [Fact]
        public async Task ARegisteredUserWithAPhotoCanLogIn()
        {
            string photo = Path.Combine(folder, "me.png");
            // Writes a small image file from a fixed base64 string for the register screen to pick
            // as the profile photo.
            File.WriteAllBytes(photo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAEUlEQVR4nGPQ6LHBihiGlgQAbSE8AfLwIOoAAAAASUVORK5CYII="));
            await StartAtLogin();

            await Do("tap Register", "photo " + photo, "tap Upload Profile Picture");
            // The form is only filled once the page holds the picked photo as base64, so the photo
            // is in place before Register is tapped.
            Assert.True(await host.WaitForAsync(() => ((RegisterPage)host.ShownPage).ImageBase64 != null, Patience));
            await Do("type Username dana", "type Fullname Dana Fox", "type Faculty Law", "type Email dana@example.com",
                "type Phone 01000000009", "type Password dana1", "tap Register");
            Assert.True(await Toast("Register Successfully"));
            Assert.True(await Shows<LoginPage>());

            await LogIn("dana", "dana1");
            UserModel stored = SqliteService.GetOneObject<UserModel>();
            Assert.Equal("Dana Fox", stored.name);
            using var http = new HttpClient();
            // The stored img value is appended to ApiService.ImageUrl to fetch the picture the
            // service kept for the new user.
            byte[] image = await http.GetByteArrayAsync(ApiService.ImageUrl + stored.img);
            // 0xFF is the first byte of a JPEG file, so the service hands back JPEG data for the
            // uploaded photo.
            Assert.Equal(0xFF, image[0]);
        }

        [Fact]
        public async Task AForgottenPasswordIsReplacedWithTheMailedCode()
        {
            await StartAtLogin();

            await Do("tap Forgot Password?", "type 3 alex@example.com", "tap Send");
            Assert.True(await Toast("Email has been sent"));
            Assert.True(await Shows<VerificationPage>());
            // MailedCode waits for the code to reach the mail log after Send before it is typed.
            await Do("type code " + await MailedCode("alex@example.com"), "tap Verify");
            Assert.True(await Shows<AddNewPasswordPage>());
            await Do("type newPassword fresh1", "type confirmPassword fresh1", "tap Save");
            Assert.True(await Shows<LoginPage>());

            await LogIn("alex", "fresh1");
        }

        [Fact]
        public async Task ChangingThePasswordNeedsTheOldOneAndTheNewOneLogsIn()
        {
            await StartAtLogin();
            await LogIn("sam", "sam123");
            await Do("tap profileImage");
            Assert.True(await Shows<ProfilePage>());
            await Do("tap Change Password");
            Assert.True(await Shows<ChangePasswordPage>());

            // New and confirm differ here (next1 and next2), and the mismatch is what gets
            // reported.
            await Do("type oldPassword sam123", "type newPassword next1", "type confirmPassword next2", "tap Save");
            Assert.True(await Toast("New Password and Confirm Password Must Be Same"));
            // Entries keep their text between steps, so only the old password and the confirmation
            // are retyped; now only the old password is wrong.
            await Do("type oldPassword wrong", "type confirmPassword next1", "tap Save");
            // A refusal with no success toast gives nothing to wait for, so the app gets one
            // second and the test checks the success text was never printed.
            await Task.Delay(1000);
            Assert.False(host.HasPrinted("Password Changed Successfully"));
            await Do("type oldPassword sam123", "tap Save");
            Assert.True(await Toast("Password Changed Successfully"));
            Assert.True(await Shows<LoginPage>());

            await LogIn("sam", "next1");
        }

        [Fact]
        public async Task TheProfileShowsTheUserAndASavedChangeIsReadBack()
        {
            await StartAtLogin();
            await LogIn("sam", "sam123");
            await Do("tap profileImage");
            Assert.True(await Shows<ProfilePage>());
            Assert.Equal("Sam Carter", await host.Loop.InvokeAsync(() => ((Entry)host.ShownPage.FindByName("Fullname")).Text));

            await Do("type Fullname Samuel Carter", "type Phone 01000000077", "tap Save");
            Assert.True(await Toast("Changed Successfully"));
            // The test waits for MainPage to be back before reading the locally stored user.
            Assert.True(await host.WaitForAsync(() => host.App.MainPage is MainPage, Patience));
            Assert.Equal("01000000077", SqliteService.GetOneObject<UserModel>().phone);

            await Do("tap profileImage");
            Assert.True(await Shows<ProfilePage>());
            // Reopening the profile shows the new full name, read back after the save.
            Assert.Equal("Samuel Carter", await host.Loop.InvokeAsync(() => ((Entry)host.ShownPage.FindByName("Fullname")).Text));
        }

        [Fact]
        public async Task TheSideMenusExitReturnsToTheLoginPage()
        {
            await StartAtLogin();
            await LogIn("sam", "sam123");
            Assert.True(await Shows<AllEventsPage>());

            await Do("tap menu.png", "tap Exit");

            Assert.True(await Shows<LoginPage>());
        }

        [Fact]
        public async Task LoginAlertsAWrongNameAWrongPasswordAndABlockedUser()
        {
            await StartAtLogin();

            // Each attempt below meets one refusal: an unknown name, a known name with a wrong
            // password, then robin, whose account is blocked.
            await Do("type Username nobody", "type Password x", "tap Login");
            Assert.True(await Toast("Wrong Username"));
            await Do("type Username sam", "type Password x", "tap Login");
            Assert.True(await Toast("Wrong Password"));
            await Do("type Username robin", "type Password robin123", "tap Login");
            Assert.True(await Toast("User Blocked"));
            Assert.IsType<LoginPage>(await host.Loop.InvokeAsync(() => host.ShownPage));
        }

        [Fact]
        public async Task RegisterAlertsATakenNameATakenEmailAndAMalformedEmail()
        {
            await StartAtLogin();
            // Fields filled here stay filled, so each attempt below retypes just the username and
            // email.
            await Do("tap Register", "type Fullname Sam Two", "type Faculty Law", "type Phone 0100", "type Password p1");

            await Do("type Username sam", "type Email new@example.com", "tap Register");
            Assert.True(await Toast("This Username is Already Exist"));
            await Do("type Username sam2", "type Email SAM@example.com", "tap Register");
            Assert.True(await Toast("This Email is Already Exist"));
            // sam2@example, with no dot in its domain, is refused as malformed.
            await Do("type Email sam2@example", "tap Register");
            Assert.True(await Toast("Enter Valid Email"));
            Assert.IsType<RegisterPage>(await host.Loop.InvokeAsync(() => host.ShownPage));
        }

        [Fact]
        public async Task ForgotPasswordAlertsAnUnknownEmailAWrongCodeAndDifferingPasswords()
        {
            await StartAtLogin();

            await Do("tap Forgot Password?", "type 3 nobody@example.com", "tap Send");
            Assert.True(await Toast("This Email Not Found"));
            await Do("type 3 sam@example.com", "tap Send");
            Assert.True(await Shows<VerificationPage>());
            string code = await MailedCode("sam@example.com");
            // Types a code sure to differ from the mailed one: 111111, or 222222 when the mailed
            // code is 111111.
            await Do("type code " + (code == "111111" ? "222222" : "111111"), "tap Verify");
            Assert.True(await Toast("Wrong Code"));
            await Do("type code " + code, "tap Verify");
            Assert.True(await Shows<AddNewPasswordPage>());
            await Do("type newPassword a1", "type confirmPassword a2", "tap Save");
            Assert.True(await Toast("Two Passwords Must Be The Same"));
        }

        [Fact]
        public async Task TheProfileAlertsAnEmailOrPhoneThatAnotherUserHolds()
        {
            await StartAtLogin();
            await LogIn("sam", "sam123");
            await Do("tap profileImage");
            Assert.True(await Shows<ProfilePage>());

            await Do("type Email alex@example.com", "tap Save");
            Assert.True(await Toast("This Phone Or Email is Already Exist"));
            // The email goes back to sam's own and the phone becomes one that another user holds;
            // the 2 waits for the second showing of the same toast, because the first showing
            // already matched.
            await Do("type Email sam@example.com", "type Phone 01000000002", "tap Save");
            Assert.True(await Toast("This Phone Or Email is Already Exist", 2));
            Assert.IsType<ProfilePage>(await host.Loop.InvokeAsync(() => host.ShownPage));
        }

        [Fact]
        public async Task ChangingThePasswordWithATokenThatALaterLoginReplacedIsUnauthorized()
        {
            await StartAtLogin();
            await LogIn("sam", "sam123");
            // sam logs in a second time straight against the service over HTTP, so the token the
            // app stored at its own login is now the older one.
            using (var http = new HttpClient())
                await http.PostAsync(backend.BaseAddress + "webservice/login.php",
                    new StringContent("{\"user_name\":\"sam\",\"password\":\"sam123\"}", Encoding.UTF8, "application/json"));
            await Do("tap profileImage");
            Assert.True(await Shows<ProfilePage>());
            await Do("tap Change Password");
            Assert.True(await Shows<ChangePasswordPage>());

            await Do("type oldPassword sam123", "type newPassword n1", "type confirmPassword n1", "tap Save");

            // The app's request carrying the older token is answered as unauthorized.
            Assert.True(await Toast("Un Authorized User"));
        }

        const string Failed = "Something Went Wrong, Try Again";

        /// <summary>Points the app at a port where no web service answers, or back at the stand-in.</summary>
        void Online(bool online) => ApiService.BaseAddress = online ? backend.BaseAddress : "http://127.0.0.1:9/";

        /// <summary>Waits for the failure toast to have been shown times times, the loading dialog hidden.</summary>
        async Task ShowsFailure(int times)
        {
            Assert.True(await Toast(Failed, times));
            // The cast needs UserDialogs.Instance to be the concrete UserDialogs type, or it
            // throws InvalidCastException; IsLoading false means the loading dialog was hidden
            // after the failure.
            Assert.False(((UserDialogs)UserDialogs.Instance).IsLoading);
        }

        [Fact]
        public async Task LoginForgotPasswordAndRegisterWithoutTheServiceHideTheLoadingAndSaySo()
        {
            await StartAtLogin();
            // ApiService.BaseAddress is pointed away only after StartAtLogin, so only the steps
            // below meet the dead port.
            Online(false);

            await Do("type Username sam", "type Password sam123", "tap Login");
            await ShowsFailure(1);
            await Do("tap Forgot Password?", "type 3 sam@example.com", "tap Send");
            // The counts go 1, 2, 3 because Toast counts every showing of the text in the session,
            // and each failed screen adds one.
            await ShowsFailure(2);
            await Do("tap arrow.png", "tap Register", "type Username dana", "type Fullname Dana Fox", "type Faculty Law",
                "type Email dana@example.com", "type Phone 01000000009", "type Password dana1", "tap Register");
            await ShowsFailure(3);
            Assert.IsType<RegisterPage>(await host.Loop.InvokeAsync(() => host.ShownPage));
        }

        [Fact]
        public async Task VerifyingTheCodeAndSavingTheNewPasswordWithoutTheServiceHideTheLoadingAndSaySo()
        {
            await StartAtLogin();
            await Do("tap Forgot Password?", "type 3 alex@example.com", "tap Send");
            Assert.True(await Shows<VerificationPage>());
            // The code is fetched while the service is up; it stays in the code entry, so the
            // retry below taps Verify alone.
            string code = await MailedCode("alex@example.com");

            Online(false);
            await Do("type code " + code, "tap Verify");
            await ShowsFailure(1);
            Online(true);
            await Do("tap Verify");
            Assert.True(await Shows<AddNewPasswordPage>());
            Online(false);
            await Do("type newPassword fresh1", "type confirmPassword fresh1", "tap Save");
            await ShowsFailure(2);
            // The unsaved password keeps the app on the new-password page.
            Assert.IsType<AddNewPasswordPage>(await host.Loop.InvokeAsync(() => host.ShownPage));
        }

        [Fact]
        public async Task SavingTheProfileAndChangingThePasswordWithoutTheServiceHideTheLoadingAndSaySo()
        {
            await StartAtLogin();
            await LogIn("sam", "sam123");
            await Do("tap profileImage");
            Assert.True(await Shows<ProfilePage>());
            Online(false);

            await Do("type Phone 01000000077", "tap Save");
            await ShowsFailure(1);
            await Do("tap Change Password");
            Assert.True(await Shows<ChangePasswordPage>());
            await Do("type oldPassword sam123", "type newPassword next1", "type confirmPassword next1", "tap Save");
            await ShowsFailure(2);
        }

        [Fact]
        public async Task APickedPhotoThatIsNoImageIsRefusedWithoutACrash()
        {
            string photo = Path.Combine(folder, "notes.png");
            // A text file named .png, which the picker hands over although it is no image.
            File.WriteAllText(photo, "not an image");
            await StartAtLogin();

            await Do("tap Register", "photo " + photo, "tap Upload Profile Picture");
            // Registering with it shows the failure toast rather than crashing.
            Assert.True(await Toast(Failed));
            await Do("tap arrow.png");
            await LogIn("sam", "sam123");
            await Do("tap profileImage");
            Assert.True(await Shows<ProfilePage>());
            await Do("photo " + photo, "tap Upload Profile Picture");
            // The profile page refuses the same file, the second showing of the failure toast.
            Assert.True(await Toast(Failed, 2));
            // Nothing the host printed may contain "[app error]".
            Assert.False(host.HasPrinted("[app error]"));
        }
    }
}
