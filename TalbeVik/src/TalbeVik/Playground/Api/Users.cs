/*
 * Signs a user in with email and password through the PlaygroundBase Post helper and hands back
 * the token from the reply.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;

namespace TalbeVik.Playground.Api
{
    internal class Users : PlaygroundBase
    {
        public async Task<string> SignInAsync(string email, string password)
        {
            var options = new SignInRequest
            {
                user = new SignInRequest.User
                {
                    email = email,
                    password = password
                }
            };
            // Yields {"user":{"email":...,"password":...}}; the nested User class is Serializable,
            // so JsonUtility writes it.
            var json = JsonUtility.ToJson(options);
            var response = await Post<SignInResponse>("/users/sign_in", json);
            return response.token;
        }
        
        public class SignInRequest
        {
            public User user;

            [Serializable]
            public class User
            {
                public string email;
                public string password;
            }
        }

        public class SignInResponse
        {
            /// <summary>
            /// The field name must match the reply's JSON key for JsonUtility to fill it.
            /// </summary>
            public string token;
        }
    }
}
