/*
 * Registers twice with the shared singleton and records each result the event reports. An email
 * without an at sign fails on the email, and a well-formed one fails on the code.
 */
using System.Collections.Generic;
using DllWrapper.Register;
using Xunit;

public class RegisterTests
{
    [Fact]
    public void TheLicenceServerRefusesEveryRegistration()
    {
        RegisterWrapper register = RegisterWrapperSingleton.Instance();
        List<RegisterResult> results = new List<RegisterResult>();
        register.CheckRegisterValidEvent += (sender, state) => results.Add(state);

        register.Register("no-at-sign", "1234-5678");
        register.Register("user@example.com", "1234-5678");

        Assert.Equal(new[] { RegisterResult.REGISTER_RESULT_EMAI_LINVALID, RegisterResult.REGISTER_RESULT_CODE_INVALID }, results);
    }
}
