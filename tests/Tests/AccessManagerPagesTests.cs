using System;
using Xunit;

namespace Tests
{
    // Issue 9's jobs, each from its page (BelsaNixAccessManager) through PageHost.
    [Collection("Pages")]
    public class AccessManagerPagesTests
    {
        readonly PagesFixture app;

        public AccessManagerPagesTests(PagesFixture app) { this.app = app; }

        [Fact]
        public void DepartmentIsCreatedAndListed()
        {
            Browser page = app.Browser().Get("/BelsaNixAccessManager/frmDepartment.aspx")
                .Click("btnAdd", "txtDepartmentName", "Sales", "txtDescription", "Sales team");
            Assert.Contains("Sales team", page.Text);
            Assert.Equal("Sales team", app.Query("SELECT DepartmentDesc FROM access_department WHERE DepartmentName = @p0", "Sales").Rows[0][0]);
        }
    }
}
