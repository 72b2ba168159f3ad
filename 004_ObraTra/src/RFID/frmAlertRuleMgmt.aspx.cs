/*
 * Adds, lists, edits and deletes RFID alert rules on one web form, with an add panel, a results
 * grid and a modal popup editor. Every read and write goes through WebService.RFIDWebService,
 * which reports failure through a ref or out Error object whose message is logged with
 * AppLogClass. GetAlertRuleView and UpdateAlertRule take their inputs from Session rather than
 * from parameters. The event handlers therefore store the search name, the tag filter and the row
 * being edited in Session before rebinding the grid, and read ErrorMessage and the success flags
 * back afterwards. TG constraints are stored in Celsius next to a unit of measure and are
 * converted to Fahrenheit only for display and editing. BVL constraints are stored as numeric
 * strings and shown as High, Medium or Low.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

using ObraTra.RFIDService;
using ObraTra.Account;

namespace ObraTra.RFID
{
   
    public partial class frmAlertRuleMgmt : System.Web.UI.Page
    {
        /// <summary>
        /// On the first request only, this selects the first temperature unit and hides the
        /// constraint dropdown and its label. rdoListAlertType_SelectedIndexChanged shows them
        /// again once an alert type is picked.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // This guard keeps an empty radio list from being given SelectedIndex 0, which
                // would be out of range.
                if (rdoListTemperatureUnit.Items.Count > 0)
                {
                    rdoListTemperatureUnit.SelectedIndex = 0;
                }
                ddlConstraint.Visible = false;
                lblConstraint.Visible = false;
            }


        }

        /// <summary>
        /// Copies the service's alert type array into a list. A service error is logged and gives
        /// an empty list. A null array with no error also gives an empty list, but without a log
        /// entry.
        /// </summary>
        public List<AlertType> GetAllAlertTypes()
        {
            RFIDService.Error error = new RFIDService.Error();
            List<AlertType> alertTypeList = new List<AlertType>();

            // The array is used only when it is non-null and the ref Error has no flag set.
            AlertType[] alertTypes = WebService.RFIDWebService.GetAllAlertTypes(ref error);
            if (alertTypes != null && !error.HasError)
            {
                foreach (AlertType alertType in alertTypes)
                {
                    alertTypeList.Add(alertType);
                }
            }
            else if (error.HasError)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAlertRuleMgmt.GetAllAlertTypes:GetAllAlertTypes error: " + error.Message);
            }


            return alertTypeList;
        }

        /// <summary>
        /// Follows the same pattern as GetAllAlertTypes for registered tags: an empty list on any
        /// failure, and a log entry only when the service flagged an error.
        /// </summary>
        public List<RFIDService.Tag> GetAllTags()
        {
            RFIDService.Error error = new RFIDService.Error();
            List<RFIDService.Tag> tagList = new List<RFIDService.Tag>();

            RFIDService.Tag[] tags = WebService.RFIDWebService.GetAllRegTags(ref error);
            if (tags != null && !error.HasError)
            {
                foreach (RFIDService.Tag tag in tags)
                {
                    tagList.Add(tag);
                }
            }
            else if (error.HasError)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAlertRuleMgmt.GetAllTags:GetAllTags error: " + error.Message);
            }


            return tagList;
        }

        /// <summary>
        /// Validates the add form, builds an AlertRule and inserts it. TG rules need a name,
        /// temperature text and a tag, and every other type needs a name, a non-blank constraint
        /// choice and a tag. The blank first item that rdoListAlertType_SelectedIndexChanged puts
        /// in ddlConstraint has empty text, so leaving it selected fails the constraint check. Each
        /// validation failure shows a message and returns before any service call.
        /// </summary>
        protected void btnAddAlertRule_Click(object sender, EventArgs e)
        {
            //Add Alert Rule check valid data
            if (rdoListAlertType.SelectedItem == null)
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Alert type is not selected!");
                return;
            }

            // TG rules take their value from the temperature text box, and all other types take it
            // from the constraint dropdown, so each branch checks a different field.
            if (rdoListAlertType.SelectedValue == "TG")
            {
                if (string.IsNullOrEmpty(txtAlertRuleName.Text)
                    || string.IsNullOrEmpty(txtTemperature.Text))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "Alert rule name or temperature is not specified!");
                    return;
                }

                if (rdoListAlertType.SelectedItem == null
                    || ddlTagName.SelectedItem == null
                    || (ddlTagName.SelectedItem != null
                        && string.IsNullOrEmpty(ddlTagName.SelectedItem.Text)))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "Tag is not selected!");
                    return;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(txtAlertRuleName.Text)
                    || ddlConstraint.SelectedItem == null
                    || (ddlConstraint.SelectedItem != null
                        && string.IsNullOrEmpty(ddlConstraint.SelectedItem.Text)))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "Alert rule name or constraint is not specified!");
                    return;
                }

                if (rdoListAlertType.SelectedItem == null
                    || ddlTagName.SelectedItem == null
                    || (ddlTagName.SelectedItem != null
                        && string.IsNullOrEmpty(ddlTagName.SelectedItem.Text)))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, "Tag is not selected!");
                    return;
                }
            }


            RFIDService.AlertRule alertRule = new RFIDService.AlertRule();
            // The dropdown text is the default constraint, and zone-based types such as MA, OZ and
            // IZ keep it as the zone name. The TG and BVL branches below overwrite it.
            alertRule.ConstraintValue = ddlConstraint.SelectedItem.Text;

            if (rdoListAlertType.SelectedValue == "TG")
            {
                if (rdoListTemperatureUnit.SelectedValue == null)
                {
                    string msg = string.Format("Cannot convert constraint (\"{0}\") to number!", ddlConstraint.SelectedItem.Text);
                    ucMessageBox.Show(MessageController.MessageType.Error, msg);
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msg);
                    return;
                }

                // IsFloatChar allows only digits and dots, so a negative temperature such as "-5"
                // is rejected here.
                if (!IsFloatChar(txtTemperature.Text))
                {
                    string msg = string.Format("Cannot convert constraint (\"{0}\") to number!", ddlConstraint.SelectedItem.Text);
                    ucMessageBox.Show(MessageController.MessageType.Error, msg);
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msg);
                    return;
                }

                // Any unit other than "Celsius" is treated as Fahrenheit and converted, so a TG
                // value is stored in Celsius while UnitOfMeasure records the unit the user
                // entered. For example, 212 becomes (212 − 32) × 5 / 9 = 100 and is stored as
                // "100" with unit "Fahrenheit".
                if (rdoListTemperatureUnit.SelectedValue != "Celsius")
                {
                    float tempInFaherenheit = 0;
                    float tempInCelcius = 0;
                    float.TryParse(txtTemperature.Text, out tempInFaherenheit);
                    tempInCelcius = ((tempInFaherenheit - 32) * 5) / 9;
                    alertRule.ConstraintValue = tempInCelcius.ToString();
                    alertRule.UnitOfMeasure = "Fahrenheit";
                }
                else
                {
                    alertRule.ConstraintValue = txtTemperature.Text;
                    alertRule.UnitOfMeasure = "Celsius";
                }
            }

            // BVL labels are stored as fixed numeric strings: High is "2.95", Medium is "2.85" and
            // Low is "2.75". FillAlertRuleView, UpdateAlertRule and btnUpdate_Click use the same
            // three pairs, so a change here must be made in all four places.
            if (rdoListAlertType.SelectedValue == "BVL")
            {
                if (ddlConstraint.SelectedItem.Text == "High")
                {
                    alertRule.ConstraintValue = "2.95";
                }
                else if (ddlConstraint.SelectedItem.Text == "Medium")
                {
                    alertRule.ConstraintValue = "2.85";
                }
                else if (ddlConstraint.SelectedItem.Text == "Low")
                {
                    alertRule.ConstraintValue = "2.75";
                }
            }

            alertRule.Enabled = chkEnabled.Checked;

            alertRule.Name = txtAlertRuleName.Text;

            RFIDService.Error error = new RFIDService.Error();
          
            // The selected radio value is the alert type ID, the same value compared with "TG" and
            // "BVL" above.
            AlertType alertType = WebService.RFIDWebService.GetAlertTypeByID(rdoListAlertType.SelectedValue, ref error);
                
            alertRule.AlertType = alertType;


            // -1 means no tag. If the selected value cannot be converted to an integer, the
            // exception is swallowed and the rule is inserted without a Tag.
            int tagID = -1;
            try
            {
                tagID = Convert.ToInt32(ddlTagName.SelectedValue);
            }
            catch (Exception)
            {
            }

            if (tagID != -1)
            {
                // A fresh Error before each service call keeps a flag from an earlier call from
                // being read as this call's failure.
                error = new RFIDService.Error();
                RFIDService.Tag tagFound = WebService.RFIDWebService.GetTagByID(tagID, ref error);
                
                alertRule.Tag = tagFound;
            }



            error = new RFIDService.Error();
            bool inserted = WebService.RFIDWebService.InsertAlertRule(alertRule, ref error);
            // Only the insert's return value chooses the message shown. When the service error is
            // set it is logged, but its text is not shown to the user.
            if (inserted)
            {
                ucMessageBox.Show(MessageController.MessageType.Success, "Alert Rule is added successfully!");
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Alert rule fails to be added");

                if (error.HasError)
                {
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAlertRuleMgmt.btnAddAlertRule_Click:InsertAlertRule error: " + error.Message);
                }
            }
        }

        /// <summary>
        /// Accepts text made only of the digits 0–9 and '.', with no dot as the first or last
        /// character. For example, "12.5" and "70" pass, while ".5", "5." and "-3" fail. The empty
        /// string passes because the loop has nothing to reject. Dots are not counted, so "1.2.3"
        /// also passes.
        /// </summary>
        private bool IsFloatChar(string str)
        {
            if (str.Length > 0)
            {
                if (str[0] == '.' || str[str.Length - 1] == '.')
                {
                    return false;
                }
            }

            foreach (char c in str)
            {
                
                if (c != '0' && c != '1' && c != '2' && c != '3' && c != '4' && c != '5' && c != '6' && c != '7' && c != '8'
                    && c != '9' && c != '.')
                {
                    return false;
                }
            }

            return true;
        }



        /// <summary>
        /// Switches the grid to find-by-name mode and rebinds it. Only a non-empty search box
        /// overwrites the stored name that GetAlertRuleView reads from Session. ErrorMessage is
        /// cleared before the bind, so any message left afterwards comes from this bind. It is
        /// cleared again at the end so it does not carry over into the next request.
        /// </summary>
        protected void btnFindAlertRule_Click(object sender, EventArgs e)
        {
            Session["FindAlertRule"] = true;
            if (!string.IsNullOrEmpty(txtFindAlertRule.Text))
            {
                Session["txtFindAlertRuleNameText"] = txtFindAlertRule.Text;
            }

            Session["ErrorMessage"] = string.Empty;
            // The rebind is expected to leave any retrieval error in Session["ErrorMessage"], as
            // GetAlertRuleView does. With no error, the grid's row count chooses between the two
            // success texts.
            AlertRuleGridView.DataBind();
            if (Session["ErrorMessage"] != null)
            {
                string errMsg = Session["ErrorMessage"] as string;
                if (!string.IsNullOrEmpty(errMsg))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, errMsg);
                }
                else if (AlertRuleGridView.Rows.Count > 0)
                {
                    ucMessageBox.Show(MessageController.MessageType.Success, "Asset(s) have been retrieved successfully!");
                }
                else
                {
                    ucMessageBox.Show(MessageController.MessageType.Success, "No asset is retrieved!");
                }

            }

            Session["ErrorMessage"] = string.Empty;
        }

    


        /// <summary>
        /// Supplies the grid's rows in one of two session-driven modes. When FindAlertRule is true,
        /// it looks up one rule by the stored name and returns at most one row. Otherwise it
        /// filters by the tag text in ShowAlertRule. Empty text gives no rows, "All" gives every
        /// rule, "none" in any letter case gives no rows, and any other text is looked up as a tag
        /// whose rules are returned. Errors go into Session["ErrorMessage"] for the calling handler
        /// to show.
        /// </summary>
        public List<AlertRuleView> GetAlertRuleView()
        {
            List<AlertRuleView> alertRuleViewList = new List<AlertRuleView>();

            if (Session["FindAlertRule"] != null)
            {
                // btnFindAlertRule_Click sets this flag to true and
                // ddlShowRuleForTag_SelectedIndexChanged sets it to false, so the most recent of
                // the two actions decides the mode.
                bool isFindAlertRuleChecked = Convert.ToBoolean(Session["FindAlertRule"]);

                if (isFindAlertRuleChecked)
                {
                    //alert rule
                    string alertRuleNameText = string.Empty;
                    if (Session["txtFindAlertRuleNameText"] != null)
                    {
                        alertRuleNameText = Session["txtFindAlertRuleNameText"].ToString();
                    }

                    // In find mode an empty name returns no rows and sets an error, instead of
                    // falling through to the tag filter.
                    if (string.IsNullOrEmpty(alertRuleNameText))
                    {
                        string errMsg = "No alert rule name is specified!";
                        Session["ErrorMessage"] = errMsg;
                        return alertRuleViewList;
                    }

                    RFIDService.Error error = new RFIDService.Error();
                    RFIDService.AlertRule alertRule = WebService.RFIDWebService.GetAlertRuleByName(alertRuleNameText, ref error);

                    if (alertRule == null)
                    {
                        string errMsg = string.Format("Alert rule (\"{0}\") cannot be retrieved", alertRuleNameText);
                        Session["ErrorMessage"] = errMsg;

                        if (error.HasError)
                        {
                            AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAlertRuleMgmt.GetAlertRuleView:GetAlertRuleByName error: " + error.Message);
                        }

                        return alertRuleViewList;
                    }
                    else
                    {
                        AlertRuleView alertRuleView = new AlertRuleView();
                        FillAlertRuleView(alertRuleView, alertRule);
                        alertRuleViewList.Add(alertRuleView);

                        return alertRuleViewList;
                    }
                }
            }


            //Tag
            string tagNameText = string.Empty;
            if (Session["ShowAlertRule"] != null)
            {
                tagNameText = Session["ShowAlertRule"].ToString();
            }

            if (string.IsNullOrEmpty(tagNameText))
            {
                // With no tag filter chosen yet, the grid stays empty rather than listing every
                // rule.
                return alertRuleViewList;
            }



            // "All" is matched case-sensitively, while "none" below is lower-cased first, so "all"
            // is looked up as a tag name.
            if (tagNameText == "All")
            {
                RFIDService.Error error = new RFIDService.Error();
                RFIDService.AlertRule[] alertRules = WebService.RFIDWebService.GetAllAlertRules(ref error);

                if (alertRules == null)
                {
                    string errMsg = "No alert rule is retrieved";
                    Session["ErrorMessage"] = errMsg;

                    if (error.HasError)
                    {
                        AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAlertRuleMgmt.GetAlertRuleView:GetAllAlertRules error: " + error.Message);
                    }

                    return alertRuleViewList;
                }
                else
                {
                    foreach (RFIDService.AlertRule alertRule in alertRules)
                    {
                        AlertRuleView alertRuleView = new AlertRuleView();
                        FillAlertRuleView(alertRuleView, alertRule);
                        alertRuleViewList.Add(alertRuleView);
                    }
                }

                return alertRuleViewList;
            }
            else if (tagNameText.ToLower() != "none")
            {
                RFIDService.Error error = new RFIDService.Error();
                RFIDService.Tag tag = WebService.RFIDWebService.GetTagByName(tagNameText, ref error);

                // When no tag is found, the lookup ends with an error message and no rows.
                if (tag == null)
                {
                    string errMsg = "Tag cannot be found in database";
                    Session["ErrorMessage"] = errMsg;

                    return alertRuleViewList;
                }
                else
                {
                    if (error.HasError)
                    {
                        AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAlertRuleMgmt.GetAlertRuleView:GetTagByName error: " + error.Message);
                    }

                    error = new RFIDService.Error();
                    RFIDService.AlertRule[] alertRules = WebService.RFIDWebService.GetAlertRulesByTagID(tag.TagID, ref error);

                    // A null array without an error gives an empty list and no message, so the
                    // calling handler shows its no-rule text.
                    if (alertRules != null)
                    {
                        foreach (RFIDService.AlertRule alertRule in alertRules)
                        {
                            AlertRuleView alertRuleView = new AlertRuleView();
                            FillAlertRuleView(alertRuleView, alertRule);
                            alertRuleViewList.Add(alertRuleView);
                        }
                    }
                    else if (error.HasError)
                    {
                        AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAlertRuleMgmt.GetAlertRuleView:GetAlertRulesByTagID error: " + error.Message);
                    }
                }
            }

            return alertRuleViewList;
        }

        /// <summary>
        /// Copies a service rule into the grid's row model and turns the stored constraint into
        /// display text. Tag and Type stay unset when the rule has no tag or type. BVL numbers
        /// become their labels, and any value other than the three known ones is shown as stored.
        /// TG values get a unit suffix. Celsius rules show the stored value plus "°c", and rules in
        /// any other unit are converted back to Fahrenheit, so a stored "100" shows as "212°F".
        /// UpdateAlertRule removes exactly these two suffixes, so both methods must stay in step.
        /// </summary>
        private void FillAlertRuleView(AlertRuleView alertRuleView, RFIDService.AlertRule alertRule)
        {
            alertRuleView.AlertRuleID = alertRule.AlertRuleID;
            alertRuleView.Name = alertRule.Name;
            alertRuleView.Constraint = alertRule.ConstraintValue;
            alertRuleView.Enabled = alertRule.Enabled;
            if (alertRule.Tag != null)
            {
                alertRuleView.Tag = alertRule.Tag.Name;
            }

            if (alertRule.AlertType != null)
            {
                alertRuleView.Type = alertRule.AlertType.Description;
            }

            if (alertRule.AlertType != null && alertRule.AlertType.AlertTypeID == "BVL")
            {
                if (alertRule.ConstraintValue == "2.95")
                {
                    alertRuleView.Constraint = "High";
                }
                else if (alertRule.ConstraintValue == "2.85")
                {
                    alertRuleView.Constraint = "Medium";
                }
                else if (alertRule.ConstraintValue == "2.75")
                {
                    alertRuleView.Constraint = "Low";
                }
            }
            else if (alertRule.AlertType != null && alertRule.AlertType.AlertTypeID == "TG")
            {
                //convert
                if (alertRule.UnitOfMeasure == "Celsius")
                {
                    alertRuleView.Constraint += "°c";
                }
                else
                {
                    float tempInFaherenheit = 0;
                    float tempInCelcius = 0;
                    float.TryParse(alertRuleView.Constraint, out tempInCelcius);
                    tempInFaherenheit = ((tempInCelcius * 9) / 5) + 32;
                    alertRuleView.Constraint = tempInFaherenheit.ToString() + "°F";
                }
            }
        }

        /// <summary>
        /// Looks up the rule by ID and deletes it, recording the outcome in
        /// AlertRuleGridView_RowDeleted_Success for AlertRuleGridView_RowDeleted. The flag is reset
        /// to false first, so a true left by an earlier delete cannot be reported for this one. A
        /// missing rule with no service error returns false and sets no message.
        /// </summary>
        public bool DeleteAlertRule(int alertRuleID)
        {
            Session["AlertRuleGridView_RowDeleted_Success"] = false;

            RFIDService.Error error = new RFIDService.Error();
            RFIDService.AlertRule alertRule = WebService.RFIDWebService.GetAlertRuleByID(alertRuleID, ref error);

            if (alertRule != null && !error.HasError)
            {
                error = new RFIDService.Error();
                bool deleted = WebService.RFIDWebService.DeleteAlertRule(alertRule, ref error);

                if (deleted && !error.HasError)
                {
                    Session["AlertRuleGridView_RowDeleted_Success"] = true;
                    return true;
                }
                else if (error.HasError)
                {
                    Session["ErrorMessage"] = "frmAlertRuleMgmt.DeleteTag error:" + error.Message;
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAlertRuleMgmt.DeleteAlertRule:DeleteAlertRule error: " + error.Message);
                }
            }
            else if (error.HasError)
            {
                Session["ErrorMessage"] = "frmAlertRuleMgmt.DeleteTag error:" + error.Message;
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAlertRuleMgmt.DeleteAlertRule:GetAlertRuleByID error: " + error.Message);
                
            }

            return false;
        }

        /// <summary>
        /// Applies an edit made in the grid. The rule ID comes from Session["AlertRuleIDUpdate"],
        /// set by AlertRuleGridView_RowUpdating, because the parameters carry only the edited
        /// fields. The method reloads the rule, resolves the tag by name, sets the name and the
        /// enabled flag, and turns the constraint text back into its stored form. It then saves the
        /// rule and leaves the outcome in AlertRuleGridView_RowUpdated_Success for
        /// AlertRuleGridView_RowUpdated.
        /// </summary>
        public bool UpdateAlertRule(string Name, string Tag, bool Enabled, string Constraint)
        {
            // The flag is reset first, so AlertRuleGridView_RowUpdated never reports the success
            // of an earlier edit.
            Session["AlertRuleGridView_RowUpdated_Success"] = false;

            RFIDService.Error error = new RFIDService.Error();
            int alertRuleID = -1;
            if (Session["AlertRuleIDUpdate"] != null)
            {
                try
                {
                    alertRuleID = Convert.ToInt32(Session["AlertRuleIDUpdate"]);
                }
                catch (Exception)
                {
                    Session["ErrorMessage"] = "frmAlertRuleMgmt.UpdateAlertRule error: Cannot convert to integer";
                    return false;
                }
            }
            else
            {
                Session["ErrorMessage"] = "frmAlertRuleMgmt.UpdateAlertRule error: AlertRuleIDUpdate is null";
                return false;
            }

            RFIDService.AlertRule alertRule = WebService.RFIDWebService.GetAlertRuleByID(alertRuleID, ref error);
            if (alertRule != null && !error.HasError)
            {
                error = new RFIDService.Error();
                RFIDService.Tag tag = WebService.RFIDWebService.GetTagByName(Tag, ref error);

                // A tag is required. An unknown name ends the update, and a message is set only
                // when the service reported an error.
                if (tag == null)
                {
                    if (error.HasError)
                    {
                        Session["ErrorMessage"] = "Cannot retrieve tag : " + error.Message;
                        AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAlertRuleMgmt.UpdateAlertRule:GetTagByName error: " + error.Message);
                    }

                    return false;
                }

                
                alertRule.Tag = tag;

                error = new RFIDService.Error();
                alertRule.Name = Name; 
                alertRule.Enabled = Enabled;


                // This reverses the label mapping in FillAlertRuleView. Any other text passes
                // through unchanged and, if the type is Numeric, is checked below.
                if (alertRule.AlertType != null && alertRule.AlertType.AlertTypeID == "BVL")
                {
                    if (Constraint == "High")
                    {
                        Constraint = "2.95";
                    }
                    else if (Constraint == "Medium")
                    {
                        Constraint = "2.85";
                    }
                    else if (Constraint == "Low")
                    {
                        Constraint = "2.75";
                    }
                }

                // Temperature cells carry the display unit suffix, which is removed before the
                // numeric check.
                if (alertRule.AlertType != null && alertRule.AlertType.AlertTypeID == "TG")
                {
                    Constraint = Constraint.Replace("°c", "").Replace("°F", "").Trim();
                }

                // Types not flagged Numeric skip this check and store the constraint as typed.
                if (alertRule.AlertType != null && alertRule.AlertType.Numeric)
                {
                    if (!IsFloatChar(Constraint))
                    {
                        string msg = string.Format("Cannot convert constraint (\"{0}\") to number!", Constraint);
                        Session["ErrorMessage"] = msg;
                        AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msg);
                        return false;
                    }

                }
                // The checked text is stored as it is. For non-Celsius TG rules it is replaced
                // just below with the Celsius value.
                alertRule.ConstraintValue = Constraint;

                // Non-Celsius rules are shown in Fahrenheit, so the edited value is stored in Celsius.
                if (alertRule.AlertType != null && alertRule.AlertType.AlertTypeID == "TG" && alertRule.UnitOfMeasure != "Celsius")
                {
                    // For example, an edited "212°F" is stripped to "212" above and stored as
                    // "100". The rule keeps its existing UnitOfMeasure, since only the value
                    // changes here.
                    float tempInFaherenheit = 0;
                    float.TryParse(Constraint, out tempInFaherenheit);
                    alertRule.ConstraintValue = (((tempInFaherenheit - 32) * 5) / 9).ToString();
                }

                error = new RFIDService.Error();
                bool updated = WebService.RFIDWebService.UpdateAlertRule(alertRule, ref error);

                // When the update returns false without an error, no message is set and the method
                // returns false.
                if (updated && !error.HasError)
                {
                    Session["AlertRuleGridView_RowUpdated_Success"] = true;
                    return true;
                }
                else if (error.HasError)
                {
                    Session["ErrorMessage"] = "frmAlertRuleMgmt.UpdateAlertRule error:" + error.Message;
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAlertRuleMgmt.UpdateAlertRule:UpdateAlertRule error: " + error.Message);
                }


            }
            else if (error.HasError)
            {
                Session["ErrorMessage"] = "frmAlertRuleMgmt.UpdateAlertRule error:" + error.Message;
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAlertRuleMgmt.UpdateAlertRule:GetAlertRuleByID error: " + error.Message);
            }

            return false;
        }

        /// <summary>
        /// Saves the row's first cell, the rule ID, in Session for UpdateAlertRule, which has no ID
        /// parameter. This handler runs before the grid's update reaches the data method.
        /// </summary>
        protected void AlertRuleGridView_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            Session["AlertRuleIDUpdate"] = AlertRuleGridView.Rows[e.RowIndex].Cells[0].Text;
        }

        /// <summary>
        /// Reports the flag that UpdateAlertRule left and rebinds, so the row shows the stored
        /// values in their display form again.
        /// </summary>
        protected void AlertRuleGridView_RowUpdated(object sender, GridViewUpdatedEventArgs e)
        {
            bool updated = Convert.ToBoolean(Session["AlertRuleGridView_RowUpdated_Success"]);

            if (updated)
            {
                ucMessageBox.Show(MessageController.MessageType.Success, "Alert rule is updated successfully!");
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Alert rule fails to be updated!");
            }

            AlertRuleGridView.DataBind();
        }

        /// <summary>
        /// Sets the row's first cell, the rule ID, as the default of the data source's alertRuleID
        /// delete parameter, which matches DeleteAlertRule's parameter name.
        /// </summary>
        protected void AlertRuleGridView_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            dsAlertRuleView.DeleteParameters["alertRuleID"].DefaultValue = AlertRuleGridView.Rows[e.RowIndex].Cells[0].Text;
        }

        /// <summary>
        /// The grid is rebound only on success; after a failure it is left as it was.
        /// </summary>
        protected void AlertRuleGridView_RowDeleted(object sender, GridViewDeletedEventArgs e)
        {
            bool deleted = Convert.ToBoolean(Session["AlertRuleGridView_RowDeleted_Success"]);

            if (deleted)
            {
                AlertRuleGridView.DataBind();
                ucMessageBox.Show(MessageController.MessageType.Success, "Alert rule is deleted successfully!");
            }
            else
            {
                ucMessageBox.Show(MessageController.MessageType.Error, "Alert rule fails to be deleted!");
            }

        }

        /// <summary>
        /// Switches the grid to tag-filter mode by clearing FindAlertRule, stores the chosen tag
        /// text for GetAlertRuleView and rebinds. It then reports any error left in Session, or
        /// otherwise whether any rows came back. ErrorMessage is emptied before and after the bind
        /// for the same reason as in btnFindAlertRule_Click.
        /// </summary>
        protected void ddlShowRuleForTag_SelectedIndexChanged(object sender, EventArgs e)
        {
            Session["FindAlertRule"] = false;
            if (ddlShowRuleForTag.SelectedItem != null)
            {
                Session["ShowAlertRule"] = ddlShowRuleForTag.SelectedItem.Text;
            }

            Session["ErrorMessage"] = string.Empty;
            AlertRuleGridView.DataBind();
            if (Session["ErrorMessage"] != null)
            {
                string errMsg = Session["ErrorMessage"] as string;
                if (!string.IsNullOrEmpty(errMsg))
                {
                    ucMessageBox.Show(MessageController.MessageType.Error, errMsg);
                }
                else if (AlertRuleGridView.Rows.Count > 0)
                {
                    ucMessageBox.Show(MessageController.MessageType.Success, "AlertRule(s) have been successfully retrieved!");
                }
                else
                {
                    ucMessageBox.Show(MessageController.MessageType.Success, "No alert rule is retrieved!");
                }

            }

            Session["ErrorMessage"] = string.Empty;
        }

        /// <summary>
        /// Rebuilds the add panel for the chosen alert type, and the constraint label takes the
        /// type's RequiredInfoType. TG shows the temperature box and unit choice and hides the
        /// dropdown. BVL offers High, Medium and Low, while MA, OZ and IZ offer the zone names.
        /// Each list begins with a blank item, which btnAddAlertRule_Click treats as no choice. For
        /// any other type ID the dropdown is shown with whatever items it already had.
        /// </summary>
        protected void rdoListAlertType_SelectedIndexChanged(object sender, EventArgs e)
        {
            RFIDService.Error error = new Error();
            RFIDService.AlertType alertType = WebService.RFIDWebService.GetAlertTypeByID(rdoListAlertType.SelectedValue, ref error);

            ddlConstraint.Visible = true;
            lblConstraint.Visible = true;
            if (alertType != null)
            {
                lblConstraint.Text = alertType.RequiredInfoType;

                if (alertType.AlertTypeID == "TG")
                {
                    ddlConstraint.Items.Clear();
                    ddlConstraint.Items.Add("");
                    ddlConstraint.Items.Add("10.0");
                    ddlConstraint.Items.Add("20.0");
                    ddlConstraint.Items.Add("30.0");
                    ddlConstraint.Items.Add("40.0");
                    ddlConstraint.Items.Add("50.0");
                    ddlConstraint.Items.Add("60.0");
                    ddlConstraint.Items.Add("70.0");

                    txtTemperature.Visible = true;
                    rdoListTemperatureUnit.Visible = true;
                    lblTempUnit.Visible = true;
                    ddlConstraint.Visible = false;;
                }
                else if (alertType.AlertTypeID == "BVL")
                {
                    ddlConstraint.Items.Clear();
                    ddlConstraint.Items.Add("");
                    ddlConstraint.Items.Add("High");
                    ddlConstraint.Items.Add("Medium");
                    ddlConstraint.Items.Add("Low");

                    txtTemperature.Visible = false;
                    rdoListTemperatureUnit.Visible = false;
                    lblTempUnit.Visible = false;
                    ddlConstraint.Visible = true;

                }
                else if (alertType.AlertTypeID == "MA" || 
                    alertType.AlertTypeID == "OZ" || alertType.AlertTypeID == "IZ")
                {
                    ddlConstraint.Items.Clear();
                    ddlConstraint.Items.Add("");

                    error = new Error();
                    // GetAllZones takes the error as an out parameter. A null result leaves only
                    // the blank item in the list.
                    RFIDService.Zone[] zones = WebService.RFIDWebService.GetAllZones(out error);
                    if (zones != null)
                    {
                        foreach (RFIDService.Zone zone in zones)
                        {
                            ddlConstraint.Items.Add(zone.Name);
                        }
                    }

                    txtTemperature.Visible = false;
                    rdoListTemperatureUnit.Visible = false;
                    lblTempUnit.Visible = false;
                    ddlConstraint.Visible = true;
                }


            }
            else if (error.HasError)
            {
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAlertRuleMgmt.rdoListAlertType_SelectedIndexChanged:GetAlertTypeByID error: " + error.Message);
            }



            // Hides the page message box, so a message from an earlier action does not stay on
            // screen after the type changes.
            ucMessageBox.Visible = false;
        }

        /// <summary>
        /// The label text is rendered as HTML, so the entity shows a degree sign before the unit
        /// letter. Any selection other than Celsius is labelled Fahrenheit.
        /// </summary>
        protected void rdoListTemperatureUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (rdoListTemperatureUnit.SelectedValue == "Celsius")
            {
                lblTempUnit.Text = "&#xB0;c";
            }
            else
            {
                lblTempUnit.Text = "&#xB0;F";
            }
        }
        /// <summary>
        /// Does the same as rdoListTemperatureUnit_SelectedIndexChanged, for the popup's unit
        /// choice and label.
        /// </summary>
        protected void rdoListPopTemperatureUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (rdoListPopTemperatureUnit.SelectedValue == "Celsius")
            {
                lblPopTempType.Text = "&#xB0;c";
            }
            else
            {
                lblPopTempType.Text = "&#xB0;F";
            }
        }

        protected void rdoListAlertType_DataBound(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Saves the popup edit. Unlike UpdateAlertRule, it reads every field from popup controls
        /// and takes the rule ID from txtPopAlertRuleID. It also lets the user change a TG rule's
        /// unit: the unit comes from the radio list, and a Fahrenheit value is converted to Celsius
        /// before saving, so 212 entered as Fahrenheit is stored as "100". The constraint box holds
        /// a plain number, because AlertRuleGridView_SelectedIndexChanging fills it without a unit
        /// suffix. Failures that show a message all use the same text, and the details go only to
        /// the log.
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            RFIDService.Error error = new RFIDService.Error();
            int alertRuleID = -1;

            if (!string.IsNullOrEmpty(txtPopAlertRuleID.Text))
            {
                try
                {
                    alertRuleID = Convert.ToInt32(txtPopAlertRuleID.Text);
                }
                catch (Exception)
                {
                    PopupMessageController.Show(MessageController.MessageType.Error, "Alert rule fails to be updated!");
                    return;
                }
            }
            else
            {
                PopupMessageController.Show(MessageController.MessageType.Error, "Alert rule fails to be updated!");
                return;
            }

            RFIDService.AlertRule alertRule = WebService.RFIDWebService.GetAlertRuleByID(alertRuleID, ref error);
            if (alertRule != null && !error.HasError)
            {
                error = new RFIDService.Error();
                // The tag is matched by the dropdown item's display text, not by its value, which
                // holds the tag ID.
                RFIDService.Tag tag = WebService.RFIDWebService.GetTagByName(ddlPopTag.SelectedItem.Text, ref error);

                if (tag == null)
                {
                    if (error.HasError)
                    {
                        PopupMessageController.Show(MessageController.MessageType.Error, "Alert rule fails to be updated!");
                        AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAlertRuleMgmt.UpdateAlertRule:GetTagByName error: " + error.Message);
                    }

                    return;
                }

                
                alertRule.Tag = tag;

                error = new RFIDService.Error();
                alertRule.Name = txtPopName.Text;
                alertRule.Enabled = chkPopEnabled.Checked;


                //alert rule
                string constraint = txtPopConstraint.Text;
                
                if (alertRule.AlertType != null && alertRule.AlertType.AlertTypeID == "BVL")
                {
                    if (constraint == "High")
                    {
                        constraint = "2.95";
                    }
                    else if (constraint == "Medium")
                    {
                        constraint = "2.85";
                    }
                    else if (constraint == "Low")
                    {
                        constraint = "2.75";
                    }
                }

                if (alertRule.AlertType != null && alertRule.AlertType.Numeric)
                {
                    if (!IsFloatChar(constraint))
                    {
                        string msg = string.Format("Cannot convert constraint (\"{0}\") to number!", constraint);
                        PopupMessageController.Show(MessageController.MessageType.Error, "Alert rule fails to be updated!");
                        AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, msg);
                        return;
                    }

                }
                alertRule.ConstraintValue = constraint;

                if (alertRule.AlertType != null && alertRule.AlertType.AlertTypeID == "TG")
                {
                    // The item text is compared, so only an item whose text is exactly "Celsius"
                    // selects Celsius; any other selection is stored as Fahrenheit.
                    if (rdoListPopTemperatureUnit.SelectedItem.Text == "Celsius")
                    {
                        alertRule.UnitOfMeasure = "Celsius";
                    }
                    else//Fahrenheit
                    {
                        alertRule.UnitOfMeasure = "Fahrenheit";

                        float tempInFaherenheit = 0;
                        float tempInCelcius = 0;
                        float.TryParse(constraint, out tempInFaherenheit);
                        tempInCelcius = ((tempInFaherenheit - 32) * 5) / 9;
                        alertRule.ConstraintValue = tempInCelcius.ToString();

                    }
                }

                error = new RFIDService.Error();
                bool updated = WebService.RFIDWebService.UpdateAlertRule(alertRule, ref error);

                if (updated && !error.HasError)
                {
                    PopupMessageController.Show(MessageController.MessageType.Success, "Alert rule is updated successfully!");
                    // Rebinds so the grid behind the popup shows the new values.
                    AlertRuleGridView.DataBind();
                    return;
                }
                else if (error.HasError)
                {
                    PopupMessageController.Show(MessageController.MessageType.Error, "Alert rule fails to be updated!");
                    AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAlertRuleMgmt.UpdateAlertRule:UpdateAlertRule error: " + error.Message);
                    return;
                }


            }
            else if (error.HasError)
            {
                PopupMessageController.Show(MessageController.MessageType.Error, "Alert rule fails to be updated!");
                AppLogClass.WriteLog("ControlPanel", LogLevel.ERROR, "frmAlertRuleMgmt.UpdateAlertRule:GetAlertRuleByID error: " + error.Message);
                return;
            }
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fills the modal popup from the selected grid row and opens it. Cells are read by
        /// position: 0 is the rule ID, 1 the name, 2 the tag name, 3 the enabled checkbox, 4 the
        /// type description and 5 the constraint, so reordering the grid's columns changes what is
        /// read. The name is HTML-decoded because bound cell text is HTML-encoded. The tag list is
        /// reloaded with a blank first item valued "-1", and the row's tag is selected by matching
        /// its name.
        /// </summary>
        protected void AlertRuleGridView_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            //rule id
            txtPopAlertRuleID.Text = AlertRuleGridView.Rows[e.NewSelectedIndex].Cells[0].Text;
            //rule name
            txtPopName.Text = HttpUtility.HtmlDecode(AlertRuleGridView.Rows[e.NewSelectedIndex].Cells[1].Text);

            //include none
            RFIDService.Error error = new RFIDService.Error();
            RFIDService.Tag[] tags = WebService.RFIDWebService.GetAllRegTags(ref error);
            if (tags != null && tags.Count() > 0)
            {
                ddlPopTag.Items.Clear();
                ddlPopTag.Items.Add(new ListItem("", "-1"));
                foreach (RFIDService.Tag tag in tags)
                {
                    ddlPopTag.Items.Add(new ListItem(tag.Name, tag.TagID.ToString()));
                }

                string tagName = AlertRuleGridView.Rows[e.NewSelectedIndex].Cells[2].Text;
                for (int i = 0; i < ddlPopTag.Items.Count; i++)
                {
                    if (tagName == ddlPopTag.Items[i].Text)
                    {
                        ddlPopTag.SelectedIndex = i;
                        break;
                    }
                }
            }
            else if (ddlPopTag.Items.Count > 0)
            {
                // When the service returns no tags, the existing items are kept and the first one
                // is selected.
                ddlPopTag.SelectedIndex = 0;
            }

            //is enabled
            CheckBox chk = AlertRuleGridView.Rows[e.NewSelectedIndex].Cells[3].Controls[0] as CheckBox;
            if (chk != null)
            {
                chkPopEnabled.Checked = chk.Checked;
            }

            txtPopAlertType.Text = AlertRuleGridView.Rows[e.NewSelectedIndex].Cells[4].Text;

            // Types are recognised here by their description text, not by ID, so these strings
            // must match the descriptions shown in column 4. A movement alert has no constraint to
            // edit.
            if (txtPopAlertType.Text == "Movement Alert")
            {
                txtPopConstraint.Text = "";
                txtPopConstraint.Enabled = false;
            }
            else
            {
                txtPopConstraint.Enabled = true;
            }

            //Temperature Greater
            if (txtPopAlertType.Text == "Temperature Greater")
            {
                lblPopTempType.Visible = true;
                rdoListPopTemperatureUnit.Visible = true;

                int id = -1;
                // The rule is reloaded because the grid shows a converted, suffixed value; the
                // stored Celsius value is converted here instead. Index 0 is taken as Celsius and
                // index 1 as Fahrenheit, which relies on the item order of
                // rdoListPopTemperatureUnit. For example, a stored "100" on a Fahrenheit rule
                // shows as 212.
                if (int.TryParse(txtPopAlertRuleID.Text, out id))
                {
                    error = new RFIDService.Error();
                    RFIDService.AlertRule alertRule = WebService.RFIDWebService.GetAlertRuleByID(id, ref error);
                    if (alertRule != null && !error.HasError)
                    {
                        txtPopConstraint.Text = alertRule.ConstraintValue;
                        if (alertRule.UnitOfMeasure == "Celsius")
                        {
                            rdoListPopTemperatureUnit.SelectedIndex = 0;
                            lblPopTempType.Text = "&#xB0;c";
                        }
                        else
                        {
                            lblPopTempType.Text = "&#xB0;F";
                            rdoListPopTemperatureUnit.SelectedIndex = 1;


                            float tempInFaherenheit = 0;
                            float tempInCelcius = 0;
                            float.TryParse(txtPopConstraint.Text, out tempInCelcius);
                            tempInFaherenheit = ((tempInCelcius * 9) / 5) + 32;
                            txtPopConstraint.Text = tempInFaherenheit.ToString();
                        }
                    }
                }
            }
            else
            {
                lblPopTempType.Visible = false;
                rdoListPopTemperatureUnit.Visible = false;

                //Constraint
                txtPopConstraint.Text = AlertRuleGridView.Rows[e.NewSelectedIndex].Cells[5].Text;
            }
            
            // Hides any earlier popup message before the popup opens.
            PopupMessageController.Visible = false;
            mdlPopup.Show();
        }  
    }
}
