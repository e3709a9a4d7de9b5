/*
 * Generic void callback delegates taking zero to three typed arguments.
 */
namespace PVPSdk.Http{
    delegate void Callback();
    delegate void Callback<T>(T arg1);
    delegate void Callback<T, U>(T arg1, U arg2);
    delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

}
