-- Stands in for the data of the company's Oracle-backed SOAP web service (Service1):
-- schema and sample rows, run once when the SQLite file is created. Dates are relative to that day.
BEGIN;

CREATE TABLE users (
    userid INTEGER PRIMARY KEY, username TEXT NOT NULL UNIQUE, password TEXT NOT NULL,
    mobile TEXT, profile TEXT, category TEXT, resetcode TEXT);

CREATE TABLE otps (userid INTEGER NOT NULL, mobile TEXT NOT NULL, otp TEXT NOT NULL);

CREATE TABLE printers (
    serial_number TEXT PRIMARY KEY, printer_type TEXT, party_name TEXT, address TEXT,
    contract_id TEXT, engineer_id INTEGER);

CREATE TABLE tasks (
    task_number INTEGER PRIMARY KEY, serial_number TEXT, task_type TEXT, task_status TEXT,
    assigned_to INTEGER, customer_name TEXT, logged_by TEXT, logged_date TEXT, closed_date TEXT,
    summary TEXT, mobile TEXT, email TEXT, toner_template TEXT, page_count TEXT,
    addr_req TEXT, problem TEXT);

CREATE TABLE spares (code TEXT PRIMARY KEY, description TEXT NOT NULL);

CREATE TABLE part_orders (
    id INTEGER PRIMARY KEY, task_number INTEGER NOT NULL, code TEXT NOT NULL,
    quantity INTEGER NOT NULL, order_type TEXT, status TEXT, shipment_date TEXT,
    ordered_by TEXT, mobile TEXT);

CREATE TABLE address_requests (
    id INTEGER PRIMARY KEY, userid TEXT, serial_number TEXT, party_name TEXT, address TEXT,
    city TEXT, state TEXT, pincode TEXT, country TEXT, requested_on TEXT);

INSERT INTO users VALUES
    (1001, 'ravi', 'ravi123', '9876500001', 'FSE', 'FSE', NULL),
    (1002, 'meena', 'meena123', '9876500002', 'ASP', 'ASP', NULL),
    (2001, 'suresh', 'suresh123', '9876500003', 'CSE', 'CSE', NULL),
    (3001, 'anita', 'anita123', '9876500004', 'CUST_USER', 'CUST_USER', NULL);

INSERT INTO otps VALUES (3001, '9876500004', '4321');

INSERT INTO printers VALUES
    ('PRN1001', 'B/W', 'Acme Traders', '12 Main Road~Anna Nagar~Chennai 600040', 'CT100', 1001),
    ('PRN2002', 'COLOUR', 'Globe Prints', '7 Lake View~T Nagar~Chennai 600017', 'CT100', 1001),
    ('PRN3003', 'B/W', 'Sun Textiles', '3 Mill Street~Guindy~Chennai 600032', 'CT200', 1002);

INSERT INTO tasks (task_number, serial_number, task_type, task_status, assigned_to,
                   customer_name, logged_by, logged_date, closed_date, summary) VALUES
    (5001, 'PRN1001', 'Toner', 'Open', 1001, 'Acme Traders', '3001',
     date('now', 'localtime', '-3 days'), NULL, 'Toner low'),
    (5002, 'PRN2002', 'Support', 'Open', 1001, 'Globe Prints', '1001',
     date('now', 'localtime'), NULL, 'Paper jam'),
    (5003, 'PRN1001', 'PM', 'Closed', 1001, 'Acme Traders', '3001',
     date('now', 'localtime', '-6 days'), date('now', 'localtime', '-5 days'), 'Preventive maintenance'),
    (5004, 'PRN3003', 'Support', 'Closed', 1002, 'Sun Textiles', '1001',
     date('now', 'localtime', '-5 days'), date('now', 'localtime', '-3 days'), 'Streaks on prints'),
    (5005, 'PRN3003', 'Toner', 'Open', 1002, 'Sun Textiles', '1002',
     date('now', 'localtime', '-2 days'), NULL, 'Toner empty'),
    (5006, 'PRN3003', 'PM', 'Closed', 1002, 'Sun Textiles', '3001',
     date('now', 'localtime', '-9 days'), date('now', 'localtime', '-4 days'), 'Preventive maintenance');

INSERT INTO spares VALUES
    ('TN101', 'Black toner cartridge'), ('DR202', 'Drum unit'), ('FU303', 'Fuser assembly'),
    ('PK404', 'Pickup roller'), ('BL505', 'Transfer belt'), ('MB606', 'Main board');

INSERT INTO part_orders (task_number, code, quantity, order_type, status, shipment_date, ordered_by, mobile) VALUES
    (5001, 'TN101', 1, 'Support', 'SHIPPED', date('now', 'localtime', '-1 days'), '1001', '9876500001'),
    (5001, 'DR202', 2, 'Support', 'ORDERED', NULL, '1001', '9876500001');

COMMIT;
