/*
 * Tests helper rules that need no database or host. The helpers are GenericComparer's sorting by
 * property path, UserMapExt's recorded status changes and how they are written into a UserMap,
 * TerminalClass's user lookup, UserClass's input checks, and Utility's time conversion. NewUser
 * builds the UserMap input with every sign-in flag that UserMapExt restricts already on, so each
 * test shows which ones it turns off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AccessManagerCore;
using ObraTra.BelsaNixAccessManager;
using Xunit;

namespace Tests
{
    public class ObraTraRulesTests
    {
        /// <summary>
        /// These small types give the comparer paths of one, two and three levels: Row.Name,
        /// Row.Leaf.Name and Row.Mid.Leaf.Name.
        /// </summary>
        public class Leaf { public string Name { get; set; } }
        public class Mid { public Leaf Leaf { get; set; } }
        public class Row
        {
            public string Name { get; set; }
            public Leaf Leaf { get; set; }
            public Mid Mid { get; set; }
        }

        /// <summary>
        /// UserID is "U" plus the number, and UsePass and UseCard start off. pWithFP adds a single
        /// one-byte template, which is enough to count as having fingerprints.
        /// </summary>
        private static UserMap NewUser(int pID, string pCardSN, string pPassword, bool pWithFP)
        {
            UserMap user = new UserMap
            {
                ID = pID, UserID = "U" + pID, CardSN = pCardSN, Password = pPassword,
                Active = true, UseFP = true, AutoMatch = true, UsePass = false, UseCard = false, FPLevel = 3
            };
            if (pWithFP) user.UserFPs.Add(new UserFPMap { UserID = user.UserID, FPTemplate = new byte[] { 1 } });
            return user;
        }

        [Fact]
        public void GenericComparerSortsByTheNamedPropertyPath()
        {
            // One level: plain property, nulls first.
            List<Row> rows = new[] { "b", null, "a" }.Select(n => new Row { Name = n }).ToList();
            // With only a property name, null values sort ahead of any string.
            rows.Sort(new GenericComparer<Row>("Name"));
            Assert.Equal(new string[] { null, "a", "b" }, rows.Select(r => r.Name));

            // Two levels: a null first-level object sorts as the given null value ("m").
            rows = new List<Row> { new Row { Name = "z", Leaf = new Leaf { Name = "z" } }, new Row { Name = "null" },
                                   new Row { Name = "a", Leaf = new Leaf { Name = "a" } } };
            // Trace: "z" sorts by "z", the row without a Leaf sorts as "m", and "a" sorts by "a",
            // giving a, null, z.
            rows.Sort(new GenericComparer<Row>("Leaf", true, "Name", "m"));
            Assert.Equal(new[] { "a", "null", "z" }, rows.Select(r => r.Name));

            // Three levels: a null first-level or middle object sorts as the null value ("m").
            rows = new List<Row>
            {
                new Row { Name = "b", Mid = new Mid { Leaf = new Leaf { Name = "b" } } },
                new Row { Name = "outerNull" },
                new Row { Name = "midNull", Mid = new Mid() },
                new Row { Name = "z", Mid = new Mid { Leaf = new Leaf { Name = "z" } } },
            };
            // Both rows with a missing object sort as "m", between "b" and "z". Their order
            // relative to each other is not checked, so only the two ends are asserted.
            rows.Sort(new GenericComparer<Row>("Mid", true, "Leaf", "Name", "m"));
            Assert.Equal(new[] { "b", "z" }, new[] { rows[0].Name, rows[3].Name });
        }

        [Fact]
        public void UserMapExtAppliesStatusOnlyWhereTheUserHasTheMeans()
        {
            // No fingerprints: UseFP and AutoMatch are forced off and fingerprint requests are ignored.
            UserMapExt noFP = new UserMapExt(NewUser(5, "5", "", false));
            Assert.False(noFP.UseFP);
            Assert.False(noFP.AutoMatch);
            noFP.UpdateUserStatus(true, STATUS_TYPE.FINGERPRINT);
            noFP.UpdateUserStatus(true, STATUS_TYPE.AUTOMATCH);
            noFP.UpdateUserStatus(true, STATUS_TYPE.PASSWORD);   // empty password: ignored
            noFP.UpdateUserStatus(true, STATUS_TYPE.SMARTCARD);  // card number equals the ID: no card
            Assert.False(noFP.UseFP || noFP.AutoMatch || noFP.UsePass || noFP.UseCard);
            // hasChanges stays false because every request above was ignored.
            Assert.False(noFP.hasChanges);

            // A card number of fewer than 4 characters is no card either.
            UserMapExt shortCard = new UserMapExt(NewUser(5, "123", "pw", true));
            shortCard.UpdateUserStatus(true, STATUS_TYPE.SMARTCARD);
            Assert.False(shortCard.UseCard);

            // An eight-character card that differs from the ID, plus a non-empty password, so both
            // requests are applied and recorded.
            UserMapExt ext = new UserMapExt(NewUser(5, "00123456", "pw", true));
            ext.UpdateUserStatus(true, STATUS_TYPE.SMARTCARD);
            ext.UpdateUserStatus(true, STATUS_TYPE.PASSWORD);
            Assert.True(ext.UseCard);
            Assert.True(ext.UsePass);
            Assert.True(ext.hasChanges);

            // Fingerprint off turns AutoMatch off; AutoMatch can't come back on while UseFP is off.
            ext.UpdateUserStatus(false, STATUS_TYPE.FINGERPRINT);
            Assert.False(ext.UseFP);
            Assert.False(ext.AutoMatch);
            ext.UpdateUserStatus(true, STATUS_TYPE.AUTOMATCH);
            Assert.False(ext.AutoMatch);
            ext.UpdateUserStatus(true, STATUS_TYPE.FINGERPRINT);
            ext.UpdateUserStatus(true, STATUS_TYPE.AUTOMATCH);
            Assert.True(ext.UseFP && ext.AutoMatch);
        }

        [Fact]
        public void UserMapExtWritesPendingChangesOnlyWhenThereAreAny()
        {
            // The target starts with fingerprints, both fingerprint flags on, department 1 and
            // group 10.
            UserMap target = NewUser(7, "7", "", true);
            target.AddDept(new UserDeptMap(1));
            target.AddGroup(new UserGroupMap(10));

            // No recorded change: the target is left as it is, even the flags the constructor forced off.
            new UserMapExt(NewUser(7, "7", "", false)).UpdateUserMapProperties(ref target);
            Assert.True(target.UseFP && target.AutoMatch);

            // Departments are added to the existing ones; a replace drops both the target's and the
            // earlier pending groups.
            UserMapExt ext = new UserMapExt(NewUser(7, "7", "", true));
            ext.UpdateUserStatus(false, STATUS_TYPE.ACTIVE);
            ext.UpdateFPSecurityLevel(5);
            // Trace: departments become 1 and 2. For groups, 11 is queued, then 12 with replace
            // drops 10 and 11, then 13 is added, leaving 12 and 13.
            ext.UpdateUserDept(2, false);
            ext.UpdateUserGroup(11, false);
            ext.UpdateUserGroup(12, true);
            ext.UpdateUserGroup(13, false);
            ext.UpdateUserMapProperties(ref target);

            Assert.False(target.Active);
            Assert.Equal(5, target.FPLevel);
            Assert.Equal(new[] { 1, 2 }, target.UserDeptMap.Select(d => d.DeptID).OrderBy(i => i));
            Assert.Equal(new[] { 12, 13 }, target.UserGroupMap.Select(g => g.GroupID).OrderBy(i => i));
        }

        [Fact]
        public void TerminalUserLookupGivesTheFirstMatchOrMinusOne()
        {
            // Two entries share "B"; the lookup takes the first in list order (102). A name that
            // is not present gives -1.
            List<TerminalUserMap> list = new List<TerminalUserMap>
            {
                new TerminalUserMap("T1", "A", 1) { uniqueID = 101 },
                new TerminalUserMap("T1", "B", 2) { uniqueID = 102 },
                new TerminalUserMap("T1", "B", 3) { uniqueID = 103 },
            };
            Assert.Equal(102, TerminalClass.GetExistingTermUserUid(ref list, "B"));
            Assert.Equal(-1, TerminalClass.GetExistingTermUserUid(ref list, "C"));
        }

        [Fact]
        public void UserInputChecksAcceptOnlyTheirCharacters()
        {
            // The test expects "12ab", "C0" and the empty string to be accepted, but "12D"
            // refused.
            Assert.True(UserClass.ValidInputValue("12ab"));
            Assert.True(UserClass.ValidInputValue("C0"));
            Assert.True(UserClass.ValidInputValue(""));
            Assert.False(UserClass.ValidInputValue("12D"));
            // Only digits pass, and an empty string counts as valid.
            Assert.True(UserClass.ValidInputNumber("0123456789"));
            Assert.True(UserClass.ValidInputNumber(""));
            Assert.False(UserClass.ValidInputNumber("9123456x"));
            Assert.False(UserClass.ValidInputNumber("12a"));
        }

        [Fact]
        public void TimeTIsSecondsFromTheEpoch()
        {
            // 2000-01-01 is 10957 days after 1970-01-01: 10957 * 86400 = 946684800.
            Assert.Equal(946684800u, Utility.Convert2Time_t(new DateTime(2000, 1, 1)));
            // One hour, one minute and one second add 3600 + 60 + 1 = 3661 seconds.
            Assert.Equal(946684800u + 3661u, Utility.Convert2Time_t(new DateTime(2000, 1, 1, 1, 1, 1)));
        }
    }
}
