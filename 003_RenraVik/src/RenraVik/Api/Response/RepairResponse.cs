/*
 * Mirrors one repair order from repair/list. It has flat client fields and nested lists of parts,
 * works, payments, discounts and additions, plus the accepting and current points. toRepair builds
 * a Data.Repair by copying the client and status fields and converting each nested object through
 * its own response type's converter, so one call walks the whole tree. Many fields, including
 * dates, prices, notes and the object-typed ones, are deserialized but not copied.
 */
using System.Collections.Generic;
using RenraVik.Data;

namespace RenraVik.Api.Response
{
    public class RepairResponse
    {
        public int id { get; set; }
        public string Title { get; set; }
        public int clientType { get; set; }
        public string clientFirstName { get; set; }
        public string clientMiddleName { get; set; }
        public string clientLastName { get; set; }
        public string clientPhone { get; set; }
        public string clientAddress { get; set; }
        public object clientOrgAddress { get; set; }
        public int? clientSourceId { get; set; }
        public object clientOrgSourceId { get; set; }
        public int? clientSmsAgreement { get; set; }
        public string clientContactEmail { get; set; }
        public string clientContactPhone { get; set; }
        public string clientContactName { get; set; }
        public string clientName { get; set; }
        public int? warranty { get; set; }
        public int? express { get; set; }
        public int? masterid { get; set; }
        public int acceptorid { get; set; }
        public int statusid { get; set; }
        public int pointid { get; set; }
        public string bug { get; set; }
        public string equipment { get; set; }
        public string acceptorNotes { get; set; }
        public string incomeDate { get; set; }
        public string state { get; set; }
        public string serial { get; set; }
        public object masterNotes { get; set; }
        public string outDate { get; set; }
        public string plannedOutDate { get; set; }
        public string plannedPrice { get; set; }
        public string prepayment { get; set; }
        public int? ejectorid { get; set; }
        public string done_at { get; set; }
        public string warrant_until { get; set; }
        public string imei { get; set; }
        public object sendMasterSms { get; set; }
        public object maintenance { get; set; }
        public object prepaymentType { get; set; }
        public int currentPointId { get; set; }
        public object warrantSize { get; set; }
        public int outbound { get; set; }
        /// <summary>
        /// Newtonsoft fills these from the JSON arrays with the same names; a key absent from the
        /// JSON leaves the list null.
        /// </summary>
        public List<PartRepairResponse> partRepairs { get; set; }
        public List<WorkDoneResponse> worksDone { get; set; }
        public List<PaymentResponse> payments { get; set; }
        public List<DiscountResponse> discount { get; set; }
        public List<AdditionResponse> addition { get; set; }
        public PointResponse acceptPoint { get; set; }
        public PointResponse currentPoint { get; set; }

        /// <summary>
        /// Every nested list and both points are dereferenced without null checks, so a repair
        /// whose JSON omits or nulls any of them throws; in ApiManager that turns the whole page
        /// load into "false".
        /// </summary>
        public Repair toRepair()
        {
            Repair repair = new Repair();
            repair.id = id;
            repair.Title = Title;
            repair.clientFirstName = clientFirstName;
            repair.clientLastName = clientLastName;
            repair.clientMiddleName = clientMiddleName;
            repair.clientPhone = clientPhone;
            // The repair's email comes from clientContactEmail, as this response has no plain
            // client email field.
            repair.clientEmail = clientContactEmail;
            repair.acceptedPoint = acceptPoint.toPoint();
            repair.currentPoint = currentPoint.toPoint();
            repair.statusId = statusid;
            // ConvertAll returns new lists with the same length and order as the JSON arrays; an
            // empty array gives an empty list.
            repair.partRepairs = partRepairs.ConvertAll(x => x.toPartRepair());
            repair.payments = payments.ConvertAll(x => x.toRepairPayment());
            repair.workDones = worksDone.ConvertAll(x => x.toWorkDone());
            repair.additions = addition.ConvertAll(x => x.toAddition());
            repair.discounts = discount.ConvertAll(x => x.toDiscount());
            return repair;
        }
    }
}
