// Client script of the order book: cancel selection, modify and order details.

/// <summary>
/// Checks or clears every enabled row box as the header box stands
/// </summary>
function SelectCancelOrders()
{
    var chkSelectAll = document.querySelector("input[id$='chkSelectAll']");
    var arrBoxes = GetCancelBoxes();
    for (var intCnt = 0; intCnt < arrBoxes.length; intCnt++)
    {
        arrBoxes[intCnt].checked = chkSelectAll.checked;
    }
    return true;
}

/// <summary>
/// Keeps the header box in step with the row boxes: ticked while every enabled row box is
/// </summary>
/// <param name="strId">The row box that was clicked</param>
function MarkCancelAll(strId)
{
    var arrBoxes = GetCancelBoxes();
    var bAllChecked = arrBoxes.length > 0;
    for (var intCnt = 0; intCnt < arrBoxes.length; intCnt++)
    {
        bAllChecked = bAllChecked && arrBoxes[intCnt].checked;
    }
    document.querySelector("input[id$='chkSelectAll']").checked = bAllChecked;
    return true;
}

/// <summary>
/// Shows each id=value pair of the order in a box beside its description link
/// </summary>
/// <param name="strLinkId">The description link</param>
/// <param name="strValues">The order's pairs, each ending in "|"</param>
function DisplayOrderDetails(strLinkId, strValues)
{
    var objLink = document.getElementById(strLinkId);
    var divBox = ShowBox("divOrderDetails", strValues, null);
    objLink.parentNode.insertBefore(divBox, objLink.nextSibling);
    return false;
}

/// <summary>
/// Shows the order's modifiable fields (quantity, disclosed quantity, price, trigger price, validity) in a box
/// </summary>
/// <param name="strValues">The order's pairs, each ending in "|"</param>
function ModifyOrder(strValues)
{
    var divBox = ShowBox("divModifyOrder", strValues, { "12": "Qty", "13": "Disclosed Qty", "14": "Price", "15": "Trigger Price", "16": "Validity" });
    document.body.appendChild(divBox);
    return false;
}

/// <summary>
/// The enabled row boxes of the order book
/// </summary>
function GetCancelBoxes()
{
    return document.querySelectorAll(".OrderBook input[type='checkbox']:not([id$='chkSelectAll']):not([disabled])");
}

/// <summary>
/// Fills the named box with a line for each pair, only the named ids (shown under their names) when objNames is given
/// </summary>
/// <param name="strBoxId">The box's id</param>
/// <param name="strValues">The order's pairs, each ending in "|"</param>
/// <param name="objNames">The ids to show and their names, or null for every pair</param>
function ShowBox(strBoxId, strValues, objNames)
{
    var divBox = document.getElementById(strBoxId) || document.createElement("div");
    divBox.id = strBoxId;
    divBox.className = "OrderBox";
    divBox.innerHTML = "";
    var arrPairs = strValues.split("|");
    for (var intCnt = 0; intCnt < arrPairs.length; intCnt++)
    {
        var intEquals = arrPairs[intCnt].indexOf("=");
        var strId = arrPairs[intCnt].substring(0, intEquals);
        if (intEquals < 0 || (objNames && !objNames.hasOwnProperty(strId)))
        {
            continue;
        }
        var divLine = document.createElement("div");
        divLine.textContent = (objNames ? objNames[strId] : strId) + " = " + arrPairs[intCnt].substring(intEquals + 1);
        divBox.appendChild(divLine);
    }
    return divBox;
}
