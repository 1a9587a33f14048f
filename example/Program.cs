/*
 * Shows a caller how to use Core: checks a user's credentials, validates a few strings, makes IDs,
 * formats a byte count and publishes an event to a subscriber, printing each result.
 */
using Core;
using Core.Entities;
using Core.Extensions;
using Core.Utils;

var user = new User("admin", "123456", (int)UserRole.Admin);
Console.WriteLine($"用户 {user.Name}: 有效 = {user.IsUserValid()}, 角色 = {user.RoleStr}");
Console.WriteLine($"空密码的用户有效 = {new User("guest", " ").IsUserValid()}");

Console.WriteLine($"\"someone@example.com\" 是邮箱 = {"someone@example.com".IsEmail()}");
Console.WriteLine($"\"13812345678\" 是手机号 = {"13812345678".IsMobileNumber()}");
Console.WriteLine($"\"12.5\" 转为 double = {"12.5".ToDouble()}, \"abc\" 转为 int = {"abc".ToInt()}");

Console.WriteLine($"带序号的 ID: {IndexGenerator.GenerateDateTimeWithSequence()}");
Console.WriteLine($"带前缀的 ID: {IndexGenerator.GeneratePrefixedDateTime("ORD")}");
Console.WriteLine($"短 GUID: {IndexGenerator.GenerateShortGuid()}");

Console.WriteLine($"1536 字节 = {DiskMonitor.FormatBytes(1536)}, 5368709120 字节 = {DiskMonitor.FormatBytes(5368709120)}");

using var eventCenter = new EventCenter();
using var subscriber = new EventSubscriber(eventCenter);
subscriber.Subscribe("UserLoggedIn", args => Console.WriteLine($"收到事件 UserLoggedIn: {args}"));
await eventCenter.PublishAsync("UserLoggedIn", user.Name);
